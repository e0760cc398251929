/*
 * Drives the viewer window through its menu the way a user would. OpenForm writes a template
 * report, answers the open dialog with its path and clicks Open. Each test then clicks items and
 * checks the viewer control, the written files, the printer counter or the window itself. Dialogs
 * are scripted through StiDialogs.Answer, set just before the click that shows them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Stimulsoft.Base;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using Stimulsoft.Report.Print;
using Stimulsoft.Report.Viewer;
using Xunit;

namespace Viewer.Tests
{
    /// <summary>The viewer window's jobs, driven through its menu as a user clicks it.</summary>
    public class ViewerFormTests : TestEnv
    {
        /// <summary>
        /// The answer is cleared after opening so that a later dialog in the test is not answered
        /// with the report's path by accident. The caller disposes the returned form.
        /// </summary>
        private StiViewerForm OpenForm(params string[] pages)
        {
            var form = new StiViewerForm();
            AnswerFile(MakeReport("Sales", pages));
            Item(form, "miOpen").PerformClick();
            StiDialogs.Answer = null;
            return form;
        }

        private static StiViewerControl Viewer(Form form)
        {
            // Single throws unless exactly one viewer control sits anywhere in the window.
            return FindAll<StiViewerControl>(form).Single();
        }

        [Fact]
        public void StartShowsLocalizedMenusWithItemsFollowingTheViewer()
        {
            using (var form = new StiViewerForm())
            {
                var top = FindAll<MenuStrip>(form).Single().Items.Cast<ToolStripItem>().Select(i => i.Text);
                Assert.Equal(new[] { "&File", "&Edit", "&View" }, top);
                Assert.Equal("Reports Viewer", form.Text);
                Assert.Equal("Open...", Item(form, "miOpen").Text);
                Assert.True(Item(form, "miOpen").Enabled);
                // Before a report is opened, Open is enabled while commands that act on a report
                // are not.
                Assert.False(Item(form, "miSave").Enabled);
                Assert.False(Item(form, "miPageAdd").Enabled);
            }
        }

        [Fact]
        public void OpenShowsTheReportAndEnablesItsCommands()
        {
            using (var form = OpenForm("first", "second"))
            {
                Assert.Equal(2, Viewer(form).Report.RenderedPages.Count);
                foreach (var name in new[] { "miSave", "miPrint", "miSendEMail", "miPageAdd", "miToolFind", "miZoom100", "miViewModeSinglePage", "miGoToPage" })
                    Assert.True(Item(form, name).Enabled, name);
                // Continuous pages is the checked view mode right after opening.
                Assert.True(Item(form, "miViewModeContinuesPages").Checked);
            }
        }

        [Fact]
        public void SaveItemsWriteTheRenderedPagesInMenuOrder()
        {
            using (var form = OpenForm("alpha", "beta"))
            {
                var save = Item(form, "miSave");
                // Only menu items are taken, so separators do not appear in this list.
                var names = save.DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray();
                Assert.Equal(new[] { "Save Document File", "Text File...", "Data", "Image" }, names);

                var document = Path.Combine(Folder, "out.mdc");
                AnswerFile(document);
                Item(form, "miSaveDocumentFile").PerformClick();
                var reread = new StiReport();
                reread.Load(document);
                // The document file is read back into a fresh report, and the first component of
                // each rendered page must hold its page text.
                Assert.Equal(new[] { "alpha", "beta" }, reread.RenderedPages.Select(p => p.Components[0].Text));

                var text = Path.Combine(Folder, "out.txt");
                AnswerFile(text);
                ((ToolStripMenuItem)save.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Text File...")).PerformClick();
                Assert.Contains("beta", File.ReadAllText(text));

                var csv = Path.Combine(Folder, "out.csv");
                AnswerFile(csv);
                SubItem(save, "Data", "CSV File...").PerformClick();
                // The CSV export writes one line per page, each ending with a newline.
                Assert.Equal("alpha" + Environment.NewLine + "beta" + Environment.NewLine, File.ReadAllText(csv));

                var png = Path.Combine(Folder, "out.png");
                AnswerFile(png);
                SubItem(save, "Image", "PNG Image...").PerformClick();
                // Image export writes one file per page. The first uses the chosen name and the
                // second gets a "-2" suffix, so two pages give out.png and out-2.png.
                Assert.True(File.Exists(png) && File.Exists(Path.Combine(Folder, "out-2.png")));
            }
        }

        [Fact]
        public void SendEMailPreparesTheFilesToSend()
        {
            using (var form = OpenForm("mail"))
            {
                var shown = new List<object>();
                // Every dialog is recorded and answered OK; the send commands are expected to name
                // the prepared file in a message.
                StiDialogs.Answer = d => { shown.Add(d); return DialogResult.OK; };
                // Returns the text after the first ": " in the last message, so "Ready:
                // /tmp/a.csv" gives "/tmp/a.csv". The cast throws if the last dialog was not a
                // string.
                Func<string> told = () =>
                {
                    var message = (string)shown.Last();
                    return message.Substring(message.IndexOf(": ", StringComparison.Ordinal) + 2);
                };
                Item(form, "miSendEMailDocumentFile").PerformClick();
                Assert.True(File.Exists(told()));

                SubItem(Item(form, "miSendEMail"), "Data", "CSV File...").PerformClick();
                Assert.Equal("mail" + Environment.NewLine, File.ReadAllText(told()));
                SubItem(Item(form, "miSendEMail"), "Image", "PNG Image...").PerformClick();
                Assert.True(File.Exists(told()));
                // No file dialog may be shown while sending: every dialog recorded was a plain
                // message.
                Assert.All(shown, d => Assert.IsType<string>(d));
            }
        }

        [Fact]
        public void PrintSendsEveryPageToThePrinter()
        {
            using (var form = OpenForm("one", "two", "three"))
            {
                // The printed-page counter is global and keeps counting across tests, so the check
                // is relative to its value now: three pages must add 3.
                var before = StiPrinter.PrintedPages;
                StiDialogs.Answer = d => DialogResult.OK;
                Item(form, "miPrint").PerformClick();
                Assert.Equal(before + 3, StiPrinter.PrintedPages);
            }
        }

        [Fact]
        public void EditItemsActOnTheViewersReport()
        {
            using (var form = OpenForm("one", "two", "findme"))
            {
                var viewer = Viewer(form);
                var pages = viewer.Report.RenderedPages;

                Item(form, "miPageAdd").PerformClick();
                // The new page is inserted after current page 0, so it lands at index 1, is empty
                // and becomes current.
                Assert.Equal(4, pages.Count);
                Assert.Equal(1, viewer.CurrentPage);
                Assert.Empty(pages[1].Components);

                // Deleting removes the current page, the empty one, which leaves the original
                // order.
                Item(form, "miPageDelete").PerformClick();
                Assert.Equal(new[] { "one", "two", "findme" }, pages.Select(p => p.Components[0].Text));

                // The dialog's controls are found by name anywhere inside it; setting width to 500
                // must change the current page.
                StiDialogs.Answer = d => { ((NumericUpDown)((Form)d).Controls.Find("width", true)[0]).Value = 500; return DialogResult.OK; };
                Item(form, "miPageSize").PerformClick();
                Assert.Equal(500, pages[viewer.CurrentPage].Width);

                object designed = null;
                StiDialogs.Answer = d => { designed = ((PropertyGrid)((Form)d).Controls.Find("properties", true)[0]).SelectedObject; return DialogResult.OK; };
                Item(form, "miPageEdit").PerformClick();
                // The property grid must be given the current page object itself, as Assert.Same
                // checks reference identity.
                Assert.Same(pages[viewer.CurrentPage], designed);

                StiDialogs.Answer = d => { ((NumericUpDown)((Form)d).Controls.Find("page", true)[0]).Value = 3; return DialogResult.OK; };
                // The page number typed in the dialog counts from 1 while CurrentPage counts from
                // 0, so 3 becomes 2.
                Item(form, "miGoToPage").PerformClick();
                Assert.Equal(2, viewer.CurrentPage);

                Item(form, "miToolFind").PerformClick();
                Assert.True(Item(form, "miToolFind").Checked);
                // Starting from index 2, searching for "two" must move to index 1, the page
                // holding that text.
                viewer.FindNext("two");
                Assert.Equal(1, viewer.CurrentPage);

                Item(form, "miToolEditor").PerformClick();
                Assert.True(Item(form, "miToolEditor").Checked);
            }
        }

        [Fact]
        public void ViewItemsSetTheViewerAndTheCheckedItemFollowsIt()
        {
            using (var form = OpenForm("one", "two"))
            {
                var viewer = Viewer(form);
                var zooms = new[] { "miZoom200", "miZoom150", "miZoom100", "miZoom75", "miZoom50", "miZoom25", "miZoom10", "miZoomOnePage", "miZoomTwoPages", "miZoomPageWidth" };
                foreach (var clicked in zooms)
                {
                    Item(form, clicked).PerformClick();
                    // Zoom items act as a radio group: after each click, exactly the clicked item
                    // is checked.
                    Assert.Equal(new[] { clicked }, zooms.Where(z => Item(form, z).Checked));
                }
                Item(form, "miZoom50").PerformClick();
                // The 50% item sets a zoom factor of 0.5.
                Assert.Equal(0.5f, viewer.Zoom);

                var modes = new[] { "miViewModeSinglePage", "miViewModeContinuesPages", "miViewModeMultiplePages" };
                foreach (var clicked in modes)
                {
                    Item(form, clicked).PerformClick();
                    Assert.Equal(new[] { clicked }, modes.Where(m => Item(form, m).Checked));
                }
                // The last mode clicked was MultiplePages, so the viewer must be left in that
                // mode.
                Assert.Equal(StiPageViewMode.MultiplePages, viewer.PageViewMode);

                Item(form, "miBookmarks").PerformClick();
                Item(form, "miThumbnails").PerformClick();
                Item(form, "miDotMatrixMode").PerformClick();
                // One click on each of these must leave all three options on.
                Assert.True(viewer.GetBookmarksChecked && viewer.GetThumbsChecked && viewer.GetDotMatrixChecked);

                Item(form, "miFullScreen").PerformClick();
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                Item(form, "miFullScreen").PerformClick();
                // Full screen removes the border, and a second click restores the sizable one.
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
            }
        }

        [Fact]
        public void ExitAndTheViewersCloseCloseTheWindow()
        {
            var form = new StiViewerForm();
            form.Show();
            Item(form, "miExit").PerformClick();
            // Closing may either dispose or just hide the window; both count.
            Assert.True(form.IsDisposed || !form.Visible);

            form = new StiViewerForm();
            form.Show();
            // 0x100 is the Windows WM_KEYDOWN message, built here to carry the Escape key.
            var escape = Message.Create(form.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
            // ProcessCmdKey is protected, so reflection calls it on the viewer control as if
            // Escape were pressed there; the window must then close.
            typeof(Control).GetMethod("ProcessCmdKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Viewer(form), new object[] { escape, Keys.Escape });
            Assert.True(form.IsDisposed || !form.Visible);
        }

        private static ToolStripMenuItem SubItem(ToolStripMenuItem parent, string group, string name)
        {
            // Single throws if the group or the item is missing or appears twice.
            var sub = parent.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == group);
            return sub.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == name);
        }
    }
}
