/*
 * Tests drive the helpers behind the start window directly: places settings and temporary place
 * files, template thumbnails and their cache, the compile, register-data and render path of a
 * preview, the designer command line and which launches close the window, the designer path per
 * platform, the task wrapper around BackgroundWorker, and the recent-file list. Each test writes
 * its files under Folder from TestEnv, mostly in subfolders made by NewDir, and reads them back
 * through the same helpers. Private members are reached by reflection where the tests need them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Stimulsoft.Base.Design;
using Stimulsoft.Report;
using Stimulsoft.Report.Check;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Design;
using Xunit;

namespace Viewer.Tests
{
    /// <summary>The code the start window's jobs go through outside WPF.</summary>
    public class StartWindowHelperTests : TestEnv
    {
        /// <summary>
        /// Settings folder the places tests expect: LoadDesignerSettings must read
        /// Stimulsoft.Designer.settings from here and also pick up temp place files put here.
        /// </summary>
        private string SettingsFolder => Path.Combine(Folder, "data", "Stimulsoft");
        /// <summary>
        /// Folder of the assembly that holds StiPlacesHelper; a temp place file put here must be
        /// picked up just like one in SettingsFolder.
        /// </summary>
        private static string ProgramFolder => Path.GetDirectoryName(typeof(StiPlacesHelper).Assembly.Location);

        /// <summary>
        /// CreateDirectory does nothing when the folder already exists, so calling this twice with
        /// one name is harmless.
        /// </summary>
        private string NewDir(string name)
        {
            var dir = Path.Combine(Folder, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void PlacesRoundTripAndMissingOrBrokenFileGivesEmptyData()
        {
            // With no settings file at all, loading must give data with no categories instead of
            // failing.
            Assert.Empty(StiPlacesHelper.LoadDesignerSettings().Categories);

            Directory.CreateDirectory(SettingsFolder);
            // A file that is not valid JSON must also give empty data rather than throw.
            File.WriteAllText(Path.Combine(SettingsFolder, "Stimulsoft.Designer.settings"), "{ broken");
            Assert.Empty(StiPlacesHelper.LoadDesignerSettings().Categories);

            var data = new StiCategoriesData { CurrentFolder = "/reports/b" };
            data.Categories.Add(new StiCategoryInfo { Name = "b", Path = "/reports/b" });
            data.Categories.Add(new StiCategoryInfo { Name = "B", Path = "/reports/B2", Desc = "upper" });
            data.Categories.Add(new StiCategoryInfo { Name = "a", Path = "/reports/a" });
            // The order B, a, b expected after loading is ordinal: B has code 66 and a has code
            // 97, so case is not folded when places are sorted.
            data.Sort();
            StiPlacesHelper.SaveDesignerSettings(data);

            var loaded = StiPlacesHelper.LoadDesignerSettings();
            Assert.Equal(new[] { "B", "a", "b" }, loaded.Categories.Select(c => c.Name));
            Assert.Equal("upper", loaded.Categories[0].Desc);
            Assert.Equal("/reports/b", loaded.CurrentFolder);
            // IsRecentFolderSelected must be false while CurrentFolder names a place path, and
            // SwitchCurrentFolderToRecent must make it true.
            Assert.False(loaded.IsRecentFolderSelected);
            loaded.SwitchCurrentFolderToRecent();
            Assert.True(loaded.IsRecentFolderSelected);
        }

        [Fact]
        public void TempPlaceFilesAreAddedOrUpdateAPlaceAndAreDeleted()
        {
            // A saved place named Sales with a favorite folder lets the test check that a temp
            // file with the same name in another case updates this entry instead of adding a
            // second one.
            Directory.CreateDirectory(SettingsFolder);
            var existing = new StiCategoriesData();
            existing.Categories.Add(new StiCategoryInfo { Name = "Sales", Path = "/old", FavoriteFolder = "/old/fav" });
            StiPlacesHelper.SaveDesignerSettings(existing);

            var sales = NewDir("sales");
            var beside = NewDir("beside");
            // The four temp files are one beside the program, one with an upper-case file name (so
            // file names must match without regard to case), one with a blank place name and one
            // whose folder does not exist.
            var files = new[]
            {
                Path.Combine(ProgramFolder, "add-temp-place-1.json"),
                Path.Combine(SettingsFolder, "ADD-TEMP-PLACE-2.json"),
                Path.Combine(SettingsFolder, "add-temp-place-3.json"),
                Path.Combine(SettingsFolder, "add-temp-place-4.json"),
            };
            File.WriteAllText(files[0], "{ \"Name\": \"SALES\", \"Path\": \"" + sales + "\" }");
            // The relative: path is resolved against SettingsFolder, where the file sits: from
            // Folder/data/Stimulsoft, ../../beside leads to Folder/beside.
            File.WriteAllText(files[1], "{ \"Name\": \"Beside\", \"Path\": \"relative:../../beside\" }");
            File.WriteAllText(files[2], "{ \"Name\": \" \", \"Path\": \"" + sales + "\" }");
            File.WriteAllText(files[3], "{ \"Name\": \"Gone\", \"Path\": \"" + Path.Combine(Folder, "missing") + "\" }");

            var data = StiPlacesHelper.LoadDesignerSettings();

            // Only two places may result: SALES updates the saved Sales and keeps the saved
            // spelling, the blank name and the missing folder are skipped, and Beside is appended.
            Assert.Equal(new[] { "Sales", "Beside" }, data.Categories.Select(c => c.Name));
            Assert.Equal(sales, data.Categories[0].Path);
            // An updated place takes the new path and loses its old favorite folder.
            Assert.Null(data.Categories[0].FavoriteFolder);
            Assert.Equal(beside, Path.GetFullPath(data.Categories[1].Path));
            // The newly added place becomes the current folder.
            Assert.Equal(data.Categories[1].Path, data.CurrentFolder);
            // Every temp file must be deleted after loading, the skipped ones included.
            Assert.DoesNotContain(files, File.Exists);
            // A second load still gives two places, so the merged result was saved and nothing is
            // applied twice.
            Assert.Equal(2, StiPlacesHelper.LoadDesignerSettings().Categories.Count);
        }

        [Fact]
        public void ThumbnailComesFromCacheElseReportImageElseFirstPageAndIsCached()
        {
            var dir = NewDir("thumbs");
            // An empty template has no report image and no rendered page, so its thumbnail must be
            // drawn, with its longer side twice DefaultImageSize.
            var empty = Path.Combine(dir, "Empty.mrt");
            new StiReport().Save(empty);
            var drawn = StiThumbnailHelper.GetThumbnailFromTemplate(empty);
            using (var image = System.Drawing.Image.FromStream(new MemoryStream(drawn)))
                Assert.Equal(StiThumbnailHelper.DefaultImageSize * 2, Math.Max(image.Width, image.Height));
            // The cache sits in .stimulsoft/thumbnails beside the template, named after the
            // template with a .thumb extension, and must hold exactly the bytes that were
            // returned.
            var cache = Path.Combine(dir, ".stimulsoft", "thumbnails", "Empty.thumb");
            Assert.Equal(cache, StiThumbnailHelper.GetThumbnailPath(empty));
            Assert.Equal(drawn, File.ReadAllBytes(cache));

            // Overwriting the cache with three bytes shows that a cached file is returned as it
            // is, with no redraw and no check that it is an image.
            File.WriteAllBytes(cache, new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, StiThumbnailHelper.GetThumbnailFromTemplate(empty));

            var withImage = Path.Combine(dir, "Pictured.mrt");
            // A template with a ReportImage must use that image: the 7 by 5 bitmap must come back
            // 7 pixels wide, so it is not scaled.
            new StiReport { ReportImage = new System.Drawing.Bitmap(7, 5) }.Save(withImage);
            using (var image = System.Drawing.Image.FromStream(new MemoryStream(StiThumbnailHelper.GetThumbnailFromTemplate(withImage))))
                Assert.Equal(7, image.Width);

            var report = new StiReport();
            // A report that has no rendered pages gives null and writes no cache file.
            Assert.Null(StiThumbnailHelper.SaveThumbnail(report, Path.Combine(dir, "None.mrt")));
            Assert.False(File.Exists(StiThumbnailHelper.GetThumbnailPath(Path.Combine(dir, "None.mrt"))));
            // Once one page is rendered, SaveThumbnail must return the same bytes that
            // GetThumbnail then reads for that template path.
            report.Pages.Add(new StiPage(report));
            report.Render();
            var saved = StiThumbnailHelper.SaveThumbnail(report, Path.Combine(dir, "One.mrt"));
            Assert.Equal(saved, StiThumbnailHelper.GetThumbnail(Path.Combine(dir, "One.mrt")));
        }

        /// <summary>
        /// Always saves as Preview.mrt in dir, so a second call in the same dir overwrites it; each
        /// name becomes a text whose Text equals its Name, and mode decides whether Compile really
        /// compiles.
        /// </summary>
        private string MakeTemplate(string dir, StiCalculationMode mode, params string[] names)
        {
            var report = new StiReport { CalculationMode = mode };
            var page = new StiPage(report);
            report.Pages.Add(page);
            foreach (var name in names) page.Components.Add(new StiText { Name = name, Text = name });
            var path = Path.Combine(dir, "Preview.mrt");
            report.Save(path);
            return path;
        }

        [Fact]
        public void PreviewPipelineLoadsCompilesRegistersDataAndRenders()
        {
            var place = NewDir("place");
            var path = MakeTemplate(place, StiCalculationMode.Compilation, "Title", "Total");
            // Data for a place is kept in .stimulsoft/data; Orders.xml written here must be
            // registered as a data set named Orders.
            var dataFolder = Path.Combine(place, ".stimulsoft", "data");
            Directory.CreateDirectory(dataFolder);
            var dataSet = new DataSet("Orders");
            dataSet.Tables.Add("Order").Columns.Add("Id");
            dataSet.WriteXml(Path.Combine(dataFolder, "Orders.xml"));

            var report = new StiReport();
            report.Load(path);
            StiCheckHelper checkHelper = null;
            // In Compilation mode Compile must return the very report it was given and create
            // checkHelper with no errors.
            var compiled = StiReportCompiler.Compile(path, report, ref checkHelper);
            Assert.Same(report, compiled);
            Assert.Equal(0, checkHelper.ErrorsCount);
            // Compiled reports are cached per runtime version under .stimulsoft/compiled.reports
            // in the template's folder.
            var cacheFolder = Path.Combine(place, ".stimulsoft", "compiled.reports", System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion());
            Assert.True(Directory.Exists(cacheFolder));

            var data = new StiCategoriesData { CurrentFolder = place };
            // With a place as CurrentFolder, the data sets found in that place's data folder are
            // added to the report.
            StiFriendlyDataHelper.RegisterFriendlyData(compiled, data);
            Assert.Equal(new[] { "Orders" }, compiled.DataStore.Select(d => d.DataSetName));
            // Once the recent list is selected no place is current, so there is no data folder.
            data.SwitchCurrentFolderToRecent();
            Assert.Null(StiFriendlyDataHelper.GetDataFolder(data));

            // Rendering must keep both texts of the single page, in their order.
            compiled.RenderWithWpf();
            Assert.Equal(new[] { "Title", "Total" }, compiled.RenderedPages[0].Components.Select(c => c.Text));

            // A file named Preview-version-guid.dll in the cache folder counts as a cached build:
            // Compile must then return a different report object and skip the check, which leaves
            // the helper null.
            File.WriteAllText(Path.Combine(cacheFolder, "Preview-" + StiReport.GetReportVersion() + "-" + report.ReportGuid + ".dll"), File.ReadAllText(path));
            StiCheckHelper untouched = null;
            var cached = StiReportCompiler.Compile(path, report, ref untouched);
            Assert.NotSame(report, cached);
            Assert.Null(untouched);
        }

        [Fact]
        public void CompileStopsOnCheckErrorsAndLeavesInterpretedReportsAlone()
        {
            // Two texts both named Same give one check error, and Compile must then return null
            // with ErrorsCount 1.
            var path = MakeTemplate(NewDir("bad"), StiCalculationMode.Compilation, "Same", "Same");
            var report = new StiReport();
            report.Load(path);
            StiCheckHelper checkHelper = null;
            Assert.Null(StiReportCompiler.Compile(path, report, ref checkHelper));
            Assert.Equal(1, checkHelper.ErrorsCount);

            // A report in Interpretation mode must come back unchanged and unchecked, so the
            // helper stays null.
            var interpreted = new StiReport { CalculationMode = StiCalculationMode.Interpretation };
            StiCheckHelper none = null;
            Assert.Same(interpreted, StiReportCompiler.Compile(path, interpreted, ref none));
            Assert.Null(none);
        }

        /// <summary>
        /// Calls the private static GetDesignerArgument by reflection; if it is renamed, GetMethod
        /// gives null and the call fails, and changed parameters make Invoke throw.
        /// </summary>
        private static string Argument(StiPlatformType type, string reportPath, string parameter, StiCategoriesData data)
        {
            var method = typeof(StiDesignerLauncher).GetMethod("GetDesignerArgument", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)method.Invoke(null, new object[] { type, reportPath, parameter, data });
        }

        [Fact]
        public void DesignerCommandLineForEachRunMode()
        {
            // QuotePath drops a trailing separator and quotes a path with a space; a path without
            // one comes back as it is.
            Assert.Equal("\"C:\\My Reports\"", StiDesignerLauncher.QuotePath("C:\\My Reports\\"));
            Assert.Equal("C:\\r.mrt", StiDesignerLauncher.QuotePath("C:\\r.mrt"));
            // For Java the path is joined to -report with no space and no quotes.
            Assert.Equal("-reportC:\\r.mrt", Argument(StiPlatformType.Java, "C:\\r.mrt", null, null));
            // For WPF a path with a space is quoted and the parameter follows after one space.
            Assert.Equal("\"/my reports/r.mrt\" -customwizard", Argument(StiPlatformType.WPF, "/my reports/r.mrt", "-customwizard", null));
            // With no report path on Windows, -designer is added after the parameter.
            Assert.Equal("-runwizard=blankdashboard -designer", Argument(StiPlatformType.Windows, null, "-runwizard=blankdashboard", null));

            var place = NewDir("with data");
            Directory.CreateDirectory(Path.Combine(place, ".stimulsoft", "data"));
            var data = new StiCategoriesData { CurrentFolder = place };
            // When the current place has a .stimulsoft/data folder, -data= with that folder's
            // quoted full path is appended; r.mrt itself stays unquoted.
            Assert.Equal("r.mrt -data=\"" + Path.Combine(place, ".stimulsoft", "data") + "\"", Argument(StiPlatformType.WPF, "r.mrt", null, data));
        }

        [Fact]
        public void OnlyOpenAndRecentLaunchesCloseTheStartWindow()
        {
            // Every value of StiDesignerRunMode goes through the private AllowCloseApplication;
            // only Open and Recent may give true, and the names are sorted so enum order does not
            // matter.
            var method = typeof(StiDesignerLauncher).GetMethod("AllowCloseApplication", BindingFlags.NonPublic | BindingFlags.Static);
            var closing = Enum.GetValues(typeof(StiDesignerRunMode)).Cast<StiDesignerRunMode>().Where(m => (bool)method.Invoke(null, new object[] { m }));
            Assert.Equal(new[] { "Open", "Recent" }, closing.Select(m => m.ToString()).OrderBy(m => m));
        }

        [Fact]
        public void DesignerPathComesFromTheSettingOfEachPlatform()
        {
            // An empty file is enough as designer. The setting DesignerPath.WPF.Mono must be
            // returned for WPF with true, and the same setting must not make the designer
            // available with false.
            var designer = Path.Combine(Folder, "designer.exe");
            File.WriteAllText(designer, string.Empty);
            StiSettings.Set("StimulsoftDesignerApp", "DesignerPath.WPF.Mono", designer);
            StiSettings.Save();
            Assert.Equal(designer, StiDesignerAppStatus.GetDesignerPath(StiPlatformType.WPF, true));
            Assert.True(StiDesignerAppStatus.IsAvailable(StiPlatformType.WPF, true));
            Assert.False(StiDesignerAppStatus.IsAvailable(StiPlatformType.WPF, false));
        }

        [Fact]
        public async Task WorkerTaskEndsWithResultErrorOrCancellation()
        {
            // The task must end with e.Result as its value, 42 here.
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            worker.DoWork += (s, e) => e.Result = 42;
            Assert.Equal(42, await worker.RunWorkerTaskAsync());

            var failing = new BackgroundWorker();
            failing.DoWork += (s, e) => { throw new InvalidOperationException("bad"); };
            // An exception in DoWork must fault the task with that same exception type.
            await Assert.ThrowsAsync<InvalidOperationException>(() => failing.RunWorkerTaskAsync());

            var cancelled = new BackgroundWorker { WorkerSupportsCancellation = true };
            cancelled.DoWork += (s, e) => e.Cancel = true;
            // Setting e.Cancel in DoWork must end the task as cancelled, which await reports as
            // TaskCanceledException.
            await Assert.ThrowsAsync<TaskCanceledException>(() => cancelled.RunWorkerTaskAsync());
        }

        /// <summary>
        /// Counts handlers on RunWorkerCompleted by reflection, either from a delegate field of
        /// that name or, when there is none, from Component's Events list under the static
        /// runWorkerCompletedKey; gives 0 when none is attached. The two lookups cover both ways
        /// BackgroundWorker may store the event.
        /// </summary>
        private static int CompletedHandlers(BackgroundWorker worker)
        {
            var field = typeof(BackgroundWorker).GetField("RunWorkerCompleted", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) return ((Delegate)field.GetValue(worker))?.GetInvocationList().Length ?? 0;
            var key = typeof(BackgroundWorker).GetField("runWorkerCompletedKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(worker);
            return events[key]?.GetInvocationList().Length ?? 0;
        }

        [Fact]
        public async Task BusyWorkerThrowsAndLeavesNoHandlerAttached()
        {
            // DoWork waits on release, so the worker is still busy when it is started a second
            // time.
            var release = new ManualResetEventSlim();
            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) => { release.Wait(); e.Result = "first"; };
            var first = worker.RunWorkerTaskAsync();
            // The running task has attached exactly one completion handler.
            Assert.Equal(1, CompletedHandlers(worker));
            void StartAgain() => worker.RunWorkerTaskAsync();
            // StartAgain discards the task, so this passes only if the call itself throws instead
            // of returning a faulted task; the count must stay 1, so the failed start must not
            // leave a handler behind.
            Assert.Throws<InvalidOperationException>(StartAgain);
            Assert.Equal(1, CompletedHandlers(worker));
            // Releasing lets the first run finish with its own result in spite of the failed
            // second start.
            release.Set();
            Assert.Equal("first", await first);
        }

        [Fact]
        public void RecentFilesAreKeptInTheDesignersSettingsNewestFirst()
        {
            // Add puts the newest file first and matches paths without regard to case: /r/A.MRT
            // replaces /r/a.mrt at the top instead of adding a third entry. The list is saved as
            // RecentFile0, RecentFile1 and so on in section StiDesigner, with no key after the
            // last.
            var helper = new StiRecentFileHelper();
            helper.Read();
            helper.Add("/r/a.mrt");
            helper.Add("/r/b.mrt");
            helper.Add("/r/A.MRT");
            helper.Save();
            StiSettings.Load();
            Assert.Equal("/r/A.MRT", StiSettings.GetStr("StiDesigner", "RecentFile0", null));
            Assert.Equal("/r/b.mrt", StiSettings.GetStr("StiDesigner", "RecentFile1", null));
            Assert.Null(StiSettings.GetStr("StiDesigner", "RecentFile2", null));

            // Read must step over the removed RecentFile0 and still find b; the assertion drops
            // null keys among 0 to 14, so it checks only that the entries are c and then b.
            StiSettings.ClearKey("StiDesigner", "RecentFile0");
            StiSettings.Save();
            helper.Read();
            helper.Add("/r/c.mrt");
            helper.Save();
            StiSettings.Load();
            Assert.Equal(new[] { "/r/c.mrt", "/r/b.mrt" }, Enumerable.Range(0, 15).Select(i => StiSettings.GetStr("StiDesigner", "RecentFile" + i, null)).Where(f => f != null));
        }
    }
}
