namespace GalraNo.Faxing.FaxInterface
{
    using System;
    using System.Reflection;

    using GalraNo.Core;

    /// <summary>
    /// Publishes exceptions to the error log.
    /// </summary>
    public static class FaxErrors
    {
        /// <summary>
        /// Writes the exception's type, message and stack to the error log.
        /// </summary>
        public static void PublishException(Exception ex, MethodBase method)
        {
            Logger.Error(method, "{0}: {1}{2}{3}", ex.GetType().FullName, ex.Message, Environment.NewLine, ex.StackTrace);
        }
    }
}
