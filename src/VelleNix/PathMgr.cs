/*
 * Builds paths under the application's base directory by combining the segments in order. As with
 * Path.Combine, an absolute segment discards everything before it.
 */
using System;
using System.IO;

namespace VelleNix
{
    public static class PathMgr
    {
        public const string config = "Config";

        public static string GetDataPath(params string[] path)
        {
            string fullPath = DataPath;
            foreach (string i in path)
            {
                fullPath = Path.Combine(fullPath, i);
            }
            return fullPath;
        }

        static readonly string DataPath =AppDomain.CurrentDomain.BaseDirectory;
    }
}
