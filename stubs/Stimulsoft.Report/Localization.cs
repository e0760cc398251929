/*
 * Stand-in for the reporting library's localization, designer locations and settings store.
 * Languages are plain XML files in a localization folder: the root's attributes give language,
 * description and cultureName, each child is a category and each grandchild a key. The built-in
 * English file is embedded in this assembly. Settings are sections and keys in one XML file in the
 * user's local application data, folder Stimulsoft.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Stimulsoft.Report;

namespace Stimulsoft.Base.Localization
{
    public static class StiLocalization
    {
        private static XElement current;
        private static XElement builtIn;
        private static string localization = string.Empty;

        /// <summary>The chosen language file's name; empty for the built-in English.</summary>
        public static string Localization
        {
            get { return localization; }
            set
            {
                localization = value ?? string.Empty;
                current = null;
                var path = GetPath(localization, null);
                if (localization.Length > 0 && File.Exists(path))
                    current = XElement.Load(path);
            }
        }

        public static string CultureName
        {
            get { return (string)Root.Attribute("cultureName") ?? "en"; }
        }

        private static XElement BuiltIn
        {
            get
            {
                if (builtIn == null)
                    using (var stream = typeof(StiLocalization).Assembly.GetManifestResourceStream("Stimulsoft.Report.Localization.en.xml"))
                        builtIn = XElement.Load(stream);
                return builtIn;
            }
        }

        private static XElement Root => current ?? BuiltIn;

        /// <summary>The text in the chosen language, else the built-in English, else the key.</summary>
        public static string Get(string category, string key)
        {
            var text = Find(current, category, key) ?? Find(BuiltIn, category, key);
            return text ?? key;
        }

        private static string Find(XElement root, string category, string key)
        {
            return (string)root?.Element(category)?.Element(key);
        }

        private static string GetPath(string file, string directory)
        {
            if (Path.IsPathRooted(file)) return file;
            return Path.Combine(directory ?? StiOptions.Localization.GetDirectory(), file);
        }

        /// <summary>
        /// Reads a language file's root attributes; a bare name is looked up in the directory
        /// (the localization folder when none is given). A missing or unreadable file gives nulls.
        /// </summary>
        public static void GetParam(string file, out string language, out string description, out string cultureName, string directory = null)
        {
            language = description = cultureName = null;
            try
            {
                var root = XElement.Load(GetPath(file, directory));
                language = (string)root.Attribute("language");
                description = (string)root.Attribute("description");
                cultureName = (string)root.Attribute("cultureName");
            }
            catch { }
        }
    }
}

namespace Stimulsoft.Base.Design
{
    public enum StiPlatformType { WinForms, WPF, Windows, Framework, Mono, JavaScript, Flex, Java }

    public enum StiDesignerType { MRT, SBI, Dashboards, Wizard }

    /// <summary>
    /// Finds the designer program of each platform. Setting StimulsoftDesignerApp/DesignerPath.TYPE
    /// (DesignerPath.TYPE.Mono for the mono one) says where it lives.
    /// </summary>
    public static class StiDesignerAppStatus
    {
        public static string GetDesignerPath(StiPlatformType type, bool mono = false)
        {
            StiSettings.Load();
            return StiSettings.GetStr("StimulsoftDesignerApp", "DesignerPath." + type + (mono ? ".Mono" : ""), string.Empty);
        }

        public static bool IsAvailable(StiPlatformType type, bool mono)
        {
            return File.Exists(GetDesignerPath(type, mono));
        }
    }
}

namespace Stimulsoft.Report
{
    public static class StiSettings
    {
        private static Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>();

        public static string FilePath
        {
            get
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(folder, "Stimulsoft", "Stimulsoft.Settings.xml");
            }
        }

        /// <summary>Reads the file again; a missing or broken file gives no keys.</summary>
        public static void Load()
        {
            sections = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                if (!File.Exists(FilePath)) return;
                foreach (var section in XElement.Load(FilePath).Elements("Section"))
                    sections[(string)section.Attribute("name")] = section.Elements("Key")
                        .ToDictionary(k => (string)k.Attribute("name"), k => k.Value);
            }
            catch { }
        }

        public static void ReLoad()
        {
            Load();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XElement("Settings", sections.Select(s => new XElement("Section", new XAttribute("name", s.Key),
                s.Value.Select(k => new XElement("Key", new XAttribute("name", k.Key), k.Value))))).Save(FilePath);
        }

        public static void Set(string section, string key, object value)
        {
            if (!sections.ContainsKey(section)) sections[section] = new Dictionary<string, string>();
            sections[section][key] = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetStr(string section, string key, string defaultValue)
        {
            Dictionary<string, string> keys;
            string value;
            return sections.TryGetValue(section, out keys) && keys.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool GetBool(string section, string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetStr(section, key, null), out value) ? value : defaultValue;
        }

        public static int GetInt(string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetStr(section, key, null), out value) ? value : defaultValue;
        }

        public static void ClearKey(string section, string key)
        {
            Dictionary<string, string> keys;
            if (sections.TryGetValue(section, out keys)) keys.Remove(key);
        }
    }
}
