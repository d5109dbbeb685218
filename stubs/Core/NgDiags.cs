// Stand-in for the maker's GalraNo.Core.NgDiags: debug trace through System.Diagnostics.Trace.
namespace GalraNo.Core
{
    using System.Diagnostics;
    using System.Reflection;

    /// <summary>
    /// The debug trace.
    /// </summary>
    public static class NgDiags
    {
        public static void Debug(MethodBase method, string format, params object[] args)
        {
            Trace.WriteLine(Logger.Format(method, format, args), "DBG");
        }

        public static void EnterScope(MethodBase method)
        {
            Debug(method, "enter");
        }

        public static void LeaveScope(MethodBase method)
        {
            Debug(method, "leave");
        }
    }
}
