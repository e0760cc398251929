using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Report.Viewer;
using Xunit;

namespace Viewer.Tests
{
    public class ViewerFormTests : TestEnv
    {
        [Fact]
        public void StartShowsLocalizedMenusWithItemsFollowingTheViewer()
        {
            using (var form = new StiViewerForm())
            {
                var top = FindAll<MenuStrip>(form).Single().Items.Cast<ToolStripItem>().Select(i => i.Text);
                Assert.Equal(new[] { "&File", "&Edit", "&View" }, top);
                Assert.Equal("Reports Viewer", form.Text);
                Assert.True(Item(form, "miOpen").Enabled);
                Assert.False(Item(form, "miSave").Enabled);
                Assert.False(Item(form, "miPageAdd").Enabled);
            }
        }

        [Fact]
        public void OpenShowsTheReportAndEnablesItsCommands()
        {
            var path = MakeReport("Sales", "first", "second");
            using (var form = new StiViewerForm())
            {
                AnswerFile(path);
                Item(form, "miOpen").PerformClick();

                var viewer = FindAll<StiViewerControl>(form).Single();
                Assert.Equal(2, viewer.Report.RenderedPages.Count);
                foreach (var name in new[] { "miSave", "miPrint", "miSendEMail", "miPageAdd", "miToolFind", "miZoom100", "miViewModeSinglePage" })
                    Assert.True(Item(form, name).Enabled, name);
                Assert.True(Item(form, "miViewModeContinuesPages").Checked);
            }
        }
    }
}
