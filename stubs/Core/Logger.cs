// Stand-in for the maker's GalraNo.Core.Logger: one line a message to standard error.
namespace GalraNo.Core
{
    using System;
    using System.Reflection;

    /// <summary>
    /// The error and key event log.
    /// </summary>
    public static class Logger
    {
        public static void Error(MethodBase method, string format, params object[] args)
        {
            Console.Error.WriteLine("ERR " + Format(method, format, args));
        }

        public static void Key(MethodBase method, string format, params object[] args)
        {
            Console.Error.WriteLine("KEY " + Format(method, format, args));
        }

        /// <summary>
        /// Type.Method: text; a message without arguments is taken as it is.
        /// </summary>
        internal static string Format(MethodBase method, string format, object[] args)
        {
            string text = args.Length == 0 ? format : string.Format(format, args);
            return method.DeclaringType.Name + "." + method.Name + ": " + text.TrimEnd();
        }
    }
}
