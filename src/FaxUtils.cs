namespace GalraNo.Faxing.FaxInterface
{
    using System.IO;

    /// <summary>
    /// Path and text helpers of the fax server.
    /// </summary>
    public static class FaxUtils
    {
        /// <summary>
        /// The path with one directory separator at its end.
        /// </summary>
        public static string MakeDirPath(string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        public static void CreateMissingDir(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static bool IsInt32(string text)
        {
            int value;
            return int.TryParse(text, out value);
        }
    }
}
