/*
 * Stand-in for the reporting library's options, report checks, export services, open/save
 * filters and recent-file list. The checks look at the loaded report for real; the exports write
 * files from the rendered pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Stimulsoft.Base;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Export;

namespace Stimulsoft.Report
{
    public static class StiOptions
    {
        public static class Localization
        {
            /// <summary>Setting Localization/Directory, else the Localization folder beside the program.</summary>
            public static string GetDirectory()
            {
                return StiSettings.GetStr("Localization", "Directory", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Localization"));
            }

            /// <summary>Restores the language saved under Localization/FileName.</summary>
            public static void LoadDefault()
            {
                StiSettings.Load();
                string language, description, culture;
                var file = StiSettings.GetStr("Localization", "FileName", string.Empty);
                StiLocalization.GetParam(file, out language, out description, out culture);
                StiLocalization.Localization = string.IsNullOrEmpty(language) ? string.Empty : file;
            }
        }

        public static class Services
        {
            /// <summary>
            /// Only three exports are listed here; the library registers many more, such as PDF,
            /// Excel and Word.
            /// </summary>
            public static List<StiExportService> Exports { get; } = new List<StiExportService>
            {
                new StiTxtExportService(), new StiCsvExportService(), new StiPngExportService()
            };
        }

        public static class Windows
        {
            public static bool Windows7TaskBarSupport { get; set; } = true;
            public static Stimulsoft.Controls.StiGuiStyle GlobalGuiStyle { get; set; } = Stimulsoft.Controls.StiGuiStyle.Office2013;
        }

        public static class Engine
        {
            public static bool AllowProgressExternalAccess { get; set; }
        }

        public static class Designer
        {
            public static string ReportSaveLoadPath { get; set; }
        }

        public static class Viewer
        {
            public static class Windows
            {
                public static bool ShowThumbsPanel { get; set; } = true;
            }
        }
    }
}

namespace Stimulsoft.Report.Check
{
    /// <summary>Checks a report: duplicate component names are errors, components outside their
    /// page warnings, empty pages information messages, empty texts rendering messages.</summary>
    public class StiCheckHelper
    {
        public int ErrorsCount { get; private set; }
        public int WarningsCount { get; private set; }
        public int InformationMessagesCount { get; private set; }
        public int ReportRenderingMessagesCount { get; private set; }
        public List<string> Messages { get; } = new List<string>();

        /// <summary>
        /// Only these four checks run here; the library's checker inspects far more of a report.
        /// </summary>
        public void BuildChecks(StiReport report)
        {
            var names = new HashSet<string>();
            foreach (var page in report.Pages)
            {
                if (page.Components.Count == 0) Add("Information", "Page '" + page.Name + "' is empty");
                foreach (var comp in page.Components)
                {
                    if (!names.Add(comp.Name)) Add("Error", "Component name '" + comp.Name + "' is used more than once");
                    if (comp.Left < 0 || comp.Top < 0 || comp.Left + comp.Width > page.Width || comp.Top + comp.Height > page.Height)
                        Add("Warning", "Component '" + comp.Name + "' lies outside page '" + page.Name + "'");
                    if (string.IsNullOrEmpty(comp.Text)) Add("Rendering", "Component '" + comp.Name + "' has no text");
                }
            }
        }

        private void Add(string kind, string message)
        {
            Messages.Add(kind + ": " + message);
            if (kind == "Error") ErrorsCount++;
            else if (kind == "Warning") WarningsCount++;
            else if (kind == "Information") InformationMessagesCount++;
            else ReportRenderingMessagesCount++;
        }
    }
}

namespace Stimulsoft.Report.SaveLoad
{
    public enum StiSLActions { Load, Save }

    public static class StiSLService
    {
        /// <summary>
        /// The action is ignored here and only .mrt templates are offered; the library's filters
        /// also list its packed and encrypted template types.
        /// </summary>
        public static string GetReportFilters(StiSLActions action)
        {
            return "Report Templates (*.mrt)|*.mrt|All Files (*.*)|*.*";
        }
    }
}

namespace Stimulsoft.Report.Design
{
    public class StiRecentFile
    {
        public StiRecentFile(string fileName, string displayName)
        {
            FileName = fileName;
            DisplayName = displayName;
        }

        public string FileName { get; }
        public string DisplayName { get; }
        public int Index { get; set; }
    }

    /// <summary>The designer's recent files: settings StiDesigner/RecentFile0..14, newest first.</summary>
    public class StiRecentFileHelper
    {
        private const int MaxCount = 15;
        private List<string> files = new List<string>();

        public void Read()
        {
            StiSettings.Load();
            files = Enumerable.Range(0, MaxCount).Select(i => StiSettings.GetStr("StiDesigner", "RecentFile" + i, null)).Where(f => f != null).ToList();
        }

        public void Add(string fileName)
        {
            files.RemoveAll(f => string.Equals(f, fileName, StringComparison.OrdinalIgnoreCase));
            files.Insert(0, fileName);
            if (files.Count > MaxCount) files.RemoveRange(MaxCount, files.Count - MaxCount);
        }

        public void Save()
        {
            StiSettings.Load();
            for (int i = 0; i < MaxCount; i++)
            {
                if (i < files.Count) StiSettings.Set("StiDesigner", "RecentFile" + i, files[i]);
                else StiSettings.ClearKey("StiDesigner", "RecentFile" + i);
            }
            StiSettings.Save();
        }
    }
}

namespace Stimulsoft.Report.Export
{
    /// <summary>An export: asks where to write (through StiDialogs) and writes the rendered pages.</summary>
    public abstract class StiExportService
    {
        public bool ServiceEnabled { get; set; } = true;
        public abstract string GroupCategory { get; }
        public abstract string ExportNameInMenu { get; }
        protected abstract string Extension { get; }

        public abstract void ExportTo(StiReport report, string fileName);

        /// <summary>With no file name the user chooses one; sendEMail writes to a temporary file to attach.</summary>
        public void Export(StiReport report, string fileName, bool sendEMail)
        {
            if (report == null) return;
            if (!report.IsRendered) report.Render();
            if (sendEMail)
                fileName = Path.Combine(Path.GetTempPath(), report.ReportName + "." + Extension);
            if (fileName == null)
                using (var dialog = new SaveFileDialog { Filter = string.Format("{0}|*.{1}", ExportNameInMenu, Extension), FileName = report.ReportName + "." + Extension })
                {
                    if (StiDialogs.Show(dialog) != DialogResult.OK) return;
                    fileName = dialog.FileName;
                }
            ExportTo(report, fileName);
            // The user is only told where the file is; the library passes the file to the e-mail
            // client instead.
            if (sendEMail) StiDialogs.Message("The file to send is ready: " + fileName);
        }

        protected static IEnumerable<StiText> Texts(StiPage page)
        {
            return page.Components.OrderBy(c => c.Top).ThenBy(c => c.Left);
        }
    }

    public class StiTxtExportService : StiExportService
    {
        public override string GroupCategory => "Document";
        public override string ExportNameInMenu => "Text File...";
        protected override string Extension => "txt";

        public override void ExportTo(StiReport report, string fileName)
        {
            File.WriteAllText(fileName, string.Join("\f", report.RenderedPages.Select(p => string.Join(Environment.NewLine, Texts(p).Select(t => t.Text)) + Environment.NewLine)));
        }
    }

    public class StiCsvExportService : StiExportService
    {
        public override string GroupCategory => "Data";
        public override string ExportNameInMenu => "CSV File...";
        protected override string Extension => "csv";

        /// <summary>One line per row of components (same top), quoted where needed.</summary>
        public override void ExportTo(StiReport report, string fileName)
        {
            var sb = new StringBuilder();
            foreach (var page in report.RenderedPages)
                foreach (var row in Texts(page).GroupBy(t => t.Top))
                    sb.AppendLine(string.Join(",", row.Select(t => t.Text != null && (t.Text.Contains(",") || t.Text.Contains("\"")) ? "\"" + t.Text.Replace("\"", "\"\"") + "\"" : t.Text)));
            File.WriteAllText(fileName, sb.ToString());
        }
    }

    public class StiPngExportService : StiExportService
    {
        public override string GroupCategory => "Image";
        public override string ExportNameInMenu => "PNG Image...";
        protected override string Extension => "png";

        /// <summary>The first page to the file; each further page to name-2.png, name-3.png, ...</summary>
        public override void ExportTo(StiReport report, string fileName)
        {
            for (int i = 0; i < report.RenderedPages.Count; i++)
            {
                var path = i == 0 ? fileName : Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + "-" + (i + 1) + Path.GetExtension(fileName));
                using (var image = report.RenderedPages[i].GetImage(1))
                    image.Save(path, ImageFormat.Png);
            }
        }
    }
}
