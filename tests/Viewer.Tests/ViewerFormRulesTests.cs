/*
 * Checks how the viewer window builds its language submenu from a folder of localization files,
 * and its Save and Send EMail submenus from the registered export services. The language tests
 * write small XML files into the test folder and record that folder in the settings before a form
 * is made. The export tests replace the global export list with do-nothing services, and Dispose
 * puts the captured list and the built-in language back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using Xunit;

namespace Viewer.Tests
{
    /// <summary>The language submenu and the export submenus of the viewer window.</summary>
    public class ViewerFormRulesTests : TestEnv
    {
        /// <summary>
        /// Copied with ToList in the field initializer, which runs before the TestEnv constructor,
        /// so Dispose can restore the global list that SetExports clears.
        /// </summary>
        private readonly List<StiExportService> savedExports = StiOptions.Services.Exports.ToList();

        public override void Dispose()
        {
            StiOptions.Services.Exports.Clear();
            StiOptions.Services.Exports.AddRange(savedExports);
            StiLocalization.Localization = string.Empty;
            base.Dispose();
        }

        /// <summary>
        /// Each file carries only the File menu caption. The XML entity &amp;amp; decodes to a
        /// single &amp;, so the default caption is read as "&amp;Datei".
        /// </summary>
        private void WriteLanguage(string file, string attributes, string fileCaption = "&amp;Datei")
        {
            File.WriteAllText(Path.Combine(Folder, "loc", file),
                "<Localization " + attributes + "><MainMenu><menuFile>" + fileCaption + "</menuFile></MainMenu></Localization>");
        }

        /// <summary>
        /// Writes five files, but the menu test expects only Deutsch and Francais. The extension
        /// file, the server file and the file without a language attribute must therefore be left
        /// out. The directory is saved to the settings before any form is created.
        /// </summary>
        private void MakeLanguageFolder()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "loc"));
            WriteLanguage("de.xml", "language=\"German\" description=\"Deutsch\" cultureName=\"de\"");
            WriteLanguage("fr.xml", "language=\"French\" description=\"Francais\" cultureName=\"fr\"", "&amp;Fichier");
            WriteLanguage("de.ext.xml", "language=\"German\" description=\"Extension\" cultureName=\"de\"");
            WriteLanguage("server.de.xml", "language=\"German\" description=\"Server\" cultureName=\"de\"");
            WriteLanguage("none.xml", "description=\"No language\"");
            StiSettings.Set("Localization", "Directory", Path.Combine(Folder, "loc"));
            StiSettings.Save();
        }

        /// <summary>
        /// Only ToolStripMenuItem children are kept, so the separator drops out: index 0 is Default
        /// and the rest are languages.
        /// </summary>
        private static ToolStripMenuItem[] Languages(Form form)
        {
            return Item(form, "miSelectUILanguage").DropDownItems.OfType<ToolStripMenuItem>().ToArray();
        }

        [Fact]
        public void LanguageMenuHasDefaultThenOneItemPerLanguageFile()
        {
            MakeLanguageFolder();
            using (var form = new StiViewerForm())
            {
                var items = Languages(form);
                Assert.Equal("Default", items[0].Text);
                Assert.True(items[0].Checked);
                // Sorted because the order of the language entries is not part of the rule.
                Assert.Equal(new[] { "Deutsch", "Francais" }, items.Skip(1).Select(i => i.Text).OrderBy(t => t));
                Assert.IsType<ToolStripSeparator>(Item(form, "miSelectUILanguage").DropDownItems[1]);
            }
        }

        [Fact]
        public void ChosenLanguageChangesCaptionsIsSavedAndRestoredAtNextStart()
        {
            MakeLanguageFolder();
            using (var form = new StiViewerForm())
            {
                Languages(form).Single(i => i.Text == "Deutsch").PerformClick();
                Assert.Equal("&Datei", Item(form, "miFile").Text);
                Assert.Equal(new[] { "Deutsch" }, Languages(form).Where(i => i.Checked).Select(i => i.Text));
                // Reloading from disk proves the choice was saved, not just held in memory.
                StiSettings.Load();
                Assert.Equal("de.xml", StiSettings.GetStr("Localization", "FileName", null));
            }

            // The language is reset to built-in before the second form, so any German caption it
            // shows can only come from the saved file name.
            StiLocalization.Localization = string.Empty;
            StiOptions.Localization.LoadDefault();
            using (var form = new StiViewerForm())
            {
                Assert.Equal("&Datei", Item(form, "miFile").Text);
                Assert.Equal(new[] { "Deutsch" }, Languages(form).Where(i => i.Checked).Select(i => i.Text));

                Languages(form)[0].PerformClick();
                Assert.Equal("&File", Item(form, "miFile").Text);
                Assert.Equal(new[] { "Default" }, Languages(form).Where(i => i.Checked).Select(i => i.Text));
                StiSettings.Load();
                // GetStr would return the null default if the key were gone, so choosing Default
                // must store an empty file name.
                Assert.Equal(string.Empty, StiSettings.GetStr("Localization", "FileName", null));
            }
        }

        /// <summary>
        /// A bare export service: category and menu name come from the constructor, and ExportTo
        /// writes nothing because these tests only look at menu layout.
        /// </summary>
        private class TestExport : StiExportService
        {
            private readonly string category;
            private readonly string name;

            public TestExport(string category, string name)
            {
                this.category = category;
                this.name = name;
            }

            public override string GroupCategory => category;
            public override string ExportNameInMenu => name;
            protected override string Extension => "txt";
            public override void ExportTo(StiReport report, string fileName) { }
        }

        private static void SetExports(params StiExportService[] services)
        {
            StiOptions.Services.Exports.Clear();
            StiOptions.Services.Exports.AddRange(services);
        }

        /// <summary>
        /// Separators become "-" and other items their text, so a whole menu compares as one array.
        /// </summary>
        private static string[] Layout(ToolStripItemCollection items)
        {
            return items.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "-" : i.Text).ToArray();
        }

        [Fact]
        public void ExportMenusGroupDirectDataAndImageWithMetaByCategory()
        {
            SetExports(new TestExport("Image", "Png"), new TestExport("Document", "Pdf"), new TestExport("Data", "Csv"),
                new TestExport("Meta", "Emf"), new TestExport("Document", "Word"), new TestExport("Image", "Jpeg"));
            using (var form = new StiViewerForm())
            {
                foreach (var menu in new[] { "miSave", "miSendEMail" })
                {
                    var items = Item(form, menu).DropDownItems;
                    // Categories appear in the order Document, Data, Image whatever the
                    // registration order. Document services sit directly in the menu in
                    // registration order (Pdf, Word), while Data and Image each get a submenu,
                    // with separators between the groups. The first item's text is read from the
                    // menu itself, since it differs between Save and Send EMail.
                    Assert.Equal(new[] { items[0].Text, "-", "Pdf", "Word", "-", "Data", "-", "Image" }, Layout(items));
                    var image = items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Image");
                    // Meta services join the Image submenu after a separator that follows the
                    // image services.
                    Assert.Equal(new[] { "Png", "Jpeg", "-", "Emf" }, Layout(image.DropDownItems));
                    Assert.Equal(new[] { "Csv" }, Layout(items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Data").DropDownItems));
                }
            }
        }

        [Fact]
        public void ExportMenusAddNoEmptySubmenuAndNothingWhenNoServiceIsEnabled()
        {
            // Csv is the only Data service and it is disabled, so neither a Data submenu nor a
            // separator before it may appear.
            SetExports(new TestExport("Document", "Pdf"), new TestExport("Data", "Csv") { ServiceEnabled = false });
            using (var form = new StiViewerForm())
                Assert.Equal(new[] { "Save Document File", "-", "Pdf" }, Layout(Item(form, "miSave").DropDownItems));

            // With no enabled service, even the separator after the first item must go away, in
            // both menus.
            SetExports(new TestExport("Document", "Pdf") { ServiceEnabled = false });
            using (var form = new StiViewerForm())
            {
                Assert.Equal(new[] { "Save Document File" }, Layout(Item(form, "miSave").DropDownItems));
                Assert.Equal(new[] { "Send EMail Document File" }, Layout(Item(form, "miSendEMail").DropDownItems));
            }
        }
    }
}
