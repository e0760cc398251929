/*
 * Builds the path of the root.ico file inside a folder's place-icon directory.
 */
using System.IO;

namespace Viewer
{
    internal class StiPlaceIconHelper
    {
        #region Methods

        internal static string GetIconPath(string path)
        {
            return Path.Combine(StiFolderHelper.GetPlaceIconFolder(path), "root.ico");
        }

        #endregion

    }
}
