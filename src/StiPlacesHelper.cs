/*
 * Loads and saves the list of places (named folders), kept as indented JSON in a settings file
 * under the local application data folder. Loading also merges one-shot place requests: JSON files
 * whose names start with add-temp-place, found next to the executing assembly or beside the
 * settings file, are read, deleted and merged into the categories by name. The settings are saved
 * back when anything was merged. Read and write errors are swallowed, so a missing or unreadable
 * settings file yields empty default data.
 */
using Stimulsoft.Base;
using Stimulsoft.Base.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System;

namespace Viewer
{
    public class StiCategoriesData
    {
        #region Properties

        /// <summary>
        /// CurrentFolder holds either a folder path or the identRecent marker; this property
        /// compares it against the marker with ordinal string equality.
        /// </summary>
        internal bool IsRecentFolderSelected
        {
            get
            {
                return CurrentFolder == identRecent;
            }
        }

        #endregion

        #region Methods

        public void SwitchCurrentFolderToRecent()
        {
            CurrentFolder = identRecent;
        }

        public void Sort()
        {
            Categories.Sort(new Comparer());
        }

        #endregion

        #region Consts

        private const string identRecent = "_recent_";

        #endregion

        #region Fields

        public List<StiCategoryInfo> Categories = new List<StiCategoryInfo>();
        public string CurrentFolder;

        #endregion

        #region Classes

        /// <summary>
        /// Orders places by Name using ordinal, case-sensitive comparison, so uppercase names sort
        /// before lowercase ones and a null Name sorts first.
        /// </summary>
        private class Comparer : IComparer<StiCategoryInfo>
        {
            public int Compare(StiCategoryInfo x, StiCategoryInfo y)
            {
                return string.CompareOrdinal(x.Name, y.Name);
            }
        }

        #endregion

    }

    public class StiCategoryInfo
    {
        #region Fields

        public string Name;
        public string FavoriteFolder;
        public string Path;
        public string Desc;
        public bool IsSelected;

        #endregion
    }

    public class StiPlacesHelper
    {
        #region Methods

        private static string GetDesignerSettingsPath()
        {
            var folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
            return Path.Combine(folder, "Stimulsoft", "Stimulsoft.Designer.settings");
        }

        private static List<StiCategoryInfo> GetTempPlaces()
        {
            // Places from the program folder come first and those from the settings folder follow,
            // so in AddTempPlaces the later ones decide the final CurrentFolder.
            var programPlaces = GetTempPlaces(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            var settingsPlaces = GetTempPlaces(Path.GetDirectoryName(GetDesignerSettingsPath()));

            programPlaces.AddRange(settingsPlaces);

            return programPlaces;
        }

        private static List<StiCategoryInfo> GetTempPlaces(string dir)
        {
            var list = new List<StiCategoryInfo>();
            if (!Directory.Exists(dir)) return list;

            // Each matching file is deleted in finally whether it was applied, skipped for an
            // empty name or a missing folder, or failed to parse; a failed delete is ignored.
            foreach (var filePath in Directory.EnumerateFiles(dir, "*.json"))
            {
                if (Path.GetFileName(filePath).StartsWithInvariantIgnoreCase("add-temp-place"))
                {
                    try
                    {
                        var place = JsonConvert.DeserializeObject<StiCategoryInfo>(File.ReadAllText(filePath));
                        if (string.IsNullOrWhiteSpace(place.Name)) continue;

                        var realPath = GetRealPlacePath(place.Path, dir);
                        if (!Directory.Exists(realPath)) continue;

                        place.Path = realPath;
                        list.Add(place);
                    }
                    catch { }
                    finally
                    {
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch { }
                    }
                }
            }

            return list;
        }

        private static string GetRealPlacePath(string path, string tempDir)
        {
            // The whole path is lowercased before the prefix check, so the prefix match ignores
            // case; relative:sub\dir becomes sub\dir joined to the folder where the request file
            // was found, and any other value is returned lowercased.
            if (string.IsNullOrWhiteSpace(path)) return null;
            path = path.ToLowerInvariant();

            if (path.StartsWith("relative:"))
            {
                path = path.Replace("relative:", "");
                return Path.Combine(tempDir, path);
            }

            return path;
        }

        private static StiCategoriesData AddTempPlaces(StiCategoriesData data)
        {
            var updated = false;

            GetTempPlaces().ForEach(p =>
            {
                //Check exists Place
                var existsPlace = data.Categories.Where(c => c.Name != null).FirstOrDefault(c => c.Name.ToLowerInvariant() == p.Name.ToLowerInvariant());
                // Names are matched ignoring case. An existing place keeps its entry but takes the
                // new path and loses its FavoriteFolder, while an unknown place is appended;
                // either way CurrentFolder moves to that place's path.
                if (existsPlace != null)
                {
                    existsPlace.FavoriteFolder = null;
                    existsPlace.Path = p.Path;
                    data.CurrentFolder = p.Path;
                    updated = true;
                }
                else
                {
                    data.Categories.Add(p);
                    data.CurrentFolder = p.Path;
                    updated = true;
                }
            });

            // The merged result is written back only when at least one request was applied.
            if (updated) SaveDesignerSettings(data);

            return data;
        }

        public static StiCategoriesData LoadDesignerSettings()
        {
            var path = GetDesignerSettingsPath();
            StiCategoriesData data = null;

            if (File.Exists(path))
            {
                try
                {
                    // A corrupt file is ignored and treated like a missing one.
                    data = JsonConvert.DeserializeObject<StiCategoriesData>(File.ReadAllText(path));
                }
                catch
                {
                }
            }

            if (data == null)
            {
                //Make default data
                data = new StiCategoriesData();
            }

            return AddTempPlaces(data);
        }

        public static void SaveDesignerSettings(StiCategoriesData data)
        {
            var path = GetDesignerSettingsPath();

            try
            {
                var str = JsonConvert.SerializeObject(data, Formatting.Indented);
                // Errors from serializing or writing, such as a missing parent folder, are
                // swallowed, so the caller never learns that a save failed.
                StiFileUtils.ProcessReadOnly(path);
                File.WriteAllText(path, str);
            }
            catch
            {
            }
        }

        #endregion
    }
}
