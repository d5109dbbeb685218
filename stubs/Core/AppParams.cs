// Stand-in for the maker's GalraNo.Core.AppParams: only the member that the library calls.
namespace GalraNo.Core
{
    using System;

    /// <summary>
    /// Facts about the running program.
    /// </summary>
    public static class AppParams
    {
        /// <summary>
        /// The running program's folder, ending with a separator.
        /// </summary>
        public static string AppDir
        {
            get { return AppContext.BaseDirectory; }
        }
    }
}
