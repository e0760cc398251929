/*
 * Shared base for the viewer tests. Each instance makes a fresh temporary folder, points
 * XDG_DATA_HOME into it, reloads the settings, and clears the global language and the scripted
 * dialog answer. Dispose clears the answer again and deletes the folder. The helpers write
 * template reports into that folder, script dialogs through StiDialogs.Answer, and find menu items
 * and controls by walking the form's trees. Because this state is static, test parallelization is
 * switched off for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Base;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Viewer.Tests
{
    /// <summary>
    /// Gives each test its own settings folder (the user's local application data) and temporary
    /// folder, the built-in language, and no dialog answers.
    /// </summary>
    public abstract class TestEnv : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the GUID in "N" format (32 hex digits
        /// without hyphens) gives each test a folder that no other test shares.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "viewer-tests-" + Guid.NewGuid().ToString("N"));

        protected TestEnv()
        {
            Directory.CreateDirectory(Folder);
            // This is set before StiSettings.Load runs, so the settings loaded for the test come
            // from under this test's own folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "data"));
            StiSettings.Load();
            StiLocalization.Localization = string.Empty;
            StiDialogs.Answer = null;
        }

        public virtual void Dispose()
        {
            StiDialogs.Answer = null;
            // Cleanup errors, such as a file still held open, are swallowed so they cannot fail a
            // test.
            try { Directory.Delete(Folder, true); } catch { }
        }

        /// <summary>A template file with one text per page, named Page1..PageN.</summary>
        protected string MakeReport(string name, params string[] pageTexts)
        {
            var report = new StiReport { ReportName = name };
            foreach (var text in pageTexts)
            {
                var page = new StiPage(report);
                // The name uses the page count before this page is added, so the texts are named
                // Text1, Text2 and so on.
                page.Components.Add(new StiText { Name = "Text" + (report.Pages.Count + 1), Text = text, Left = 10, Top = 10, Width = 200, Height = 20 });
                report.Pages.Add(page);
            }
            var path = Path.Combine(Folder, name + ".mrt");
            report.Save(path);
            return path;
        }

        /// <summary>Answers file dialogs with the path and every other dialog with its default.</summary>
        protected static void AnswerFile(string path)
        {
            // Any dialog that is not a FileDialog is answered OK without being touched.
            StiDialogs.Answer = d =>
            {
                var fileDialog = d as FileDialog;
                if (fileDialog == null) return DialogResult.OK;
                fileDialog.FileName = path;
                return DialogResult.OK;
            };
        }

        protected static ToolStripMenuItem Item(Form form, string name)
        {
            return AllItems(form).First(i => i.Name == name);
        }

        protected static System.Collections.Generic.IEnumerable<ToolStripMenuItem> AllItems(Form form)
        {
            // Single throws unless the form holds exactly one MenuStrip.
            var strip = FindAll<MenuStrip>(form).Single();
            return Walk(strip.Items);
        }

        /// <summary>
        /// Walks depth first, yielding each parent before its children. Separators and other
        /// non-menu items are skipped together with anything below them.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<ToolStripMenuItem> Walk(ToolStripItemCollection items)
        {
            foreach (var item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (var sub in Walk(item.DropDownItems)) yield return sub;
            }
        }

        protected static System.Collections.Generic.IEnumerable<T> FindAll<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (var found in FindAll<T>(child)) yield return found;
            }
        }
    }
}
