/*
 * Registers each dataset found in the data subfolder of the current place with a report.
 */
using System.IO;

namespace Viewer
{
    internal class StiFriendlyDataHelper
    {
        #region Methods

        /// <summary>
        /// Returns null for null data, for a CurrentFolder that is not an existing directory, or
        /// for a missing data subfolder, so callers need only one null check.
        /// </summary>
        public static string GetDataFolder(StiCategoriesData data)
        {
            if (data == null) return null;
            if (!Directory.Exists(data.CurrentFolder)) return null;

            var path = StiFolderHelper.GetDataFolder(data.CurrentFolder);
            if (!Directory.Exists(path)) return null;

            return path;
        }

        public static void RegisterFriendlyData(Stimulsoft.Report.StiReport report, StiCategoriesData data)
        {
            var folder = GetDataFolder(data);
            if (folder == null) return;

            var datasets = Stimulsoft.Base.StiFriendlyData.GetFromFolder(folder);
            if (datasets == null) return;

            datasets.ForEach(report.RegData);
        }

        #endregion

    }
}
