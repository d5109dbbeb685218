// Stand-in for the maker's GalraNo.Core.ServerParams: only the member that the library calls.
namespace GalraNo.Core
{
    /// <summary>
    /// Names that the fax server uses.
    /// </summary>
    public static class ServerParams
    {
        /// <summary>
        /// The settings file's name.
        /// </summary>
        public const string AppConfigName = "FaxServer.config";
    }
}
