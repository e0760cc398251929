/*
 * Derives cache directories under a .stimulsoft subfolder of a place; every helper here builds on
 * GetStimulsoftFolder.
 */
using System.IO;

namespace Viewer
{
    internal class StiFolderHelper
    {
        #region Methods

        /// <summary>
        /// An existing file resolves to its directory, and any other path is taken as the folder
        /// itself, so C:\r\a.mrt gives C:\r\.stimulsoft when the file exists.
        /// </summary>
        internal static string GetStimulsoftFolder(string path)
        {
            return Path.Combine(File.Exists(path) ? Path.GetDirectoryName(path) : path, ".stimulsoft");
        }

        internal static string GetCompiledReportsFolder(string path)
        {
            return Path.Combine(GetStimulsoftFolder(path), @"compiled.reports");
        }

        internal static string GetDataFolder(string path)
        {
            return Path.Combine(GetStimulsoftFolder(path), "data");
        }

        internal static string GetPlaceIconFolder(string path)
        {
            return Path.Combine(GetStimulsoftFolder(path), @"place.icons");
        }

        internal static string GetThumbnailFolder(string path)
        {
            return Path.Combine(GetStimulsoftFolder(path), @"thumbnails");
        }

        #endregion
    }
}
