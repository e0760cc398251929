/*
 * Runs the main window of a report browser: it lists *.mrt templates from user-chosen folder
 * "places", shows them as thumbnails or as a grouped detailed list, previews the selection in an
 * embedded viewer, and launches a designer to edit, create or open reports. The constructor wires
 * handlers and images; ThisLoaded then restores settings, loads the places model into Data and
 * calls InitMenu, which selects a saved place, the first place or the Recent mode. Choosing a
 * place sets CurrentInfo, and whichever loader matches viewMode fills its list from that folder.
 * CurrentInfo, viewMode, CurrentReportPath and Data are shared by most handlers, and lock flags
 * stop programmatic changes from being handled as user actions. Settings are written with
 * StiSettings in Load, Set, Save order, and places are written with StiPlacesHelper after each
 * change.
 */
#pragma warning disable 1591

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;

using Stimulsoft.Base.Design;
using Stimulsoft.Base.Localization;

using Stimulsoft.Report;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Report.Design;
using Stimulsoft.Report.SaveLoad;

using Viewer.Controls;
using Microsoft.Win32;
using Stimulsoft.Base;

namespace Viewer
{
    public partial class StiMainWindow : CloudRibbonWindow
    {
        #region Fields

        /// <summary>
        /// Every file enumeration in the window uses these patterns: thumbnails, the grouped list,
        /// favorite-folder discovery and the favorite-category menu. Adding a pattern here extends
        /// all of them.
        /// </summary>
        private string[] ReportFilesFilter = new string[] { "*.mrt" };
        /// <summary>
        /// One-second guard used by BlockRunning. While it runs IsRunBlocked stays true, and its
        /// Tick handler, attached in the constructor, stops it and clears the flag. Repeated clicks
        /// on edit or on a recent file within that second are therefore ignored.
        /// </summary>
        private DispatcherTimer blockRunningTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        /// <summary>
        /// Auto-hide for the app options panel. It is started whenever the panel is shown, and its
        /// single tick unchecks buttonShowAppOptions, which slides the panel away one minute later.
        /// </summary>
        private DispatcherTimer timerAppOptions = new DispatcherTimer() { Interval = TimeSpan.FromMinutes(1) };
        private TextBlock labelAddAPlace = new TextBlock();
        private TextBlock labelRecent = new TextBlock();
        /// <summary>
        /// Created lazily and shared by the Recent mode and the New report page. Both put the same
        /// instance into presenterDesign.
        /// </summary>
        private StiRecentListElement recentListElement;
        /// <summary>
        /// Platform passed to every designer launch. LoadAppSettingsAsync restores it from settings
        /// and OnAppPlatformChecked changes it.
        /// </summary>
        private Stimulsoft.Base.Design.StiPlatformType currentPlatformType = Stimulsoft.Base.Design.StiPlatformType.WPF;
        /// <summary>
        /// Re-entrancy guard for RefreshViewFilesAsync. A second refresh that starts while one is
        /// still awaiting, for example a repeated F5, is dropped rather than queued.
        /// </summary>
        private bool isRefreshViewFilesNow = false;
        /// <summary>
        /// Set by InitializeViewer so the empty preview is built once even though both ThisLoaded
        /// and OnPlaceModeClick call it.
        /// </summary>
        private bool isViewerInitialized;
        /// <summary>
        /// Set by SetPlaceMode around its call to OnPlaceModeClick. The handler reads it only after
        /// awaiting the report load, while SetPlaceMode clears it as soon as the handler first
        /// yields.
        /// </summary>
        private bool lockPlaceModeRefresh = false;
        /// <summary>
        /// Set while AddThumbnailItem selects an item in code. Only the double-click handler reads
        /// it; SelectionChanged still fires.
        /// </summary>
        private bool lockListBoxReports = false;
        /// <summary>
        /// Set while LoadCategoryReportsAsync reselects the current file. As with the thumbnail
        /// flag, only the double-click handler returns early on it.
        /// </summary>
        private bool lockListBoxGroupReports = false;
        /// <summary>
        /// Taken from the window resources in the constructor and handed to the viewer element when
        /// it is created.
        /// </summary>
        private Style toolbarStyle;
        /// <summary>
        /// Chooses which list is live. Thumbnails uses listBoxReports with the side panel at 180
        /// px; DetailedList uses listBoxGroupReports at 400 px. Selection and load methods check it
        /// to ignore the hidden list.
        /// </summary>
        private StiViewMode viewMode = StiViewMode.Thumbnails;
        /// <summary>
        /// The place shown now, or null before any place is chosen. OnPlaceModeClick returns before
        /// reloading when the clicked place is already current, so the edit and remove handlers set
        /// it to null to force a reload.
        /// </summary>
        private StiCategoryInfo CurrentInfo;
        /// <summary>
        /// Number of thumbnails that still fade in. ThisLoaded sets it to (int)(ActualHeight / 160)
        /// + 1: at 800 px that is 6, and AddThumbnailItem animates while it is at least 0, so 7
        /// tiles fade in before it reaches -1. Nothing resets it, so later loads add tiles without
        /// animation.
        /// </summary>
        private int animCount = 0;
        /// <summary>
        /// Places model holding the categories, the current folder and the recent flag. ThisLoaded
        /// replaces it with the saved copy, and handlers save it back through StiPlacesHelper after
        /// each change.
        /// </summary>
        internal StiCategoriesData Data = new StiCategoriesData();
        /// <summary>
        /// Created on the first PreviewReport call and reused for every later preview.
        /// </summary>
        private StiViewerElement viewerElement;
        private bool lockIsPin;
        /// <summary>
        /// Menu items for user places in the order they were added to the menu. Handlers use it to
        /// uncheck the other places and to pick the first place as a fallback.
        /// </summary>
        private List<DemoMenuItem1_40> folderItems = new List<DemoMenuItem1_40>();
        /// <summary>
        /// Built in InitMenu. Localize runs from the constructor before that, so it checks this for
        /// null; most other handlers assume InitMenu has already run.
        /// </summary>
        private DemoMenuItem1_40 itemRecent;
        /// <summary>
        /// Hidden whenever there are no places, so the Recent item isn't followed by an empty
        /// group.
        /// </summary>
        private Separator separatorRecent;
        /// <summary>
        /// Makes LoadRecent run only on the first switch to Recent mode. RefreshRecentList clears
        /// it to force a fresh read.
        /// </summary>
        private bool isRecentInit;
        /// <summary>
        /// Starts at 0. It is added into the menu insert index in OnAddPlaceClick and picks the
        /// fallback branch in OnPlaceContextMenuRemoveClick.
        /// </summary>
        private int demoFolderCount = 0;
        #endregion

        #region Properties
        /// <summary>
        /// When not null, OnEditReportClick edits this path in preference to CurrentReportPath.
        /// </summary>
        public string LastViewedPath { get; set; }
        /// <summary>
        /// Set by both selection handlers, but only to files that exist. Loaders compare it with
        /// each file to reselect the same report after a reload, and OnEditReportClick uses it as
        /// the edit target.
        /// </summary>
        public string CurrentReportPath { get; set; }
        /// <summary>
        /// True for one second after BlockRunning; launch handlers return while it is set.
        /// </summary>
        internal bool IsRunBlocked { get; set; } = false;
        #endregion

        #region Methods
        public StiMainWindow()
        {    
            // The window's theme dictionary is merged before InitializeComponent, so resources it
            // defines are already present when the XAML is loaded.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/Viewer;component/Theme/Theme.xaml") });

            InitializeComponent();

            StiOptions.Localization.LoadDefault();

            // Restores the saved window placement and falls back to 1024×768 when none is stored.
            StiWindowHelper.LoadStateWindow(this, new System.Drawing.Size(1024, 768), true, true);

            // Kept in a field because every later viewer element receives this style.
            toolbarStyle = this.Resources["DemoToolbarStyle"] as Style;

            // At 100% system scale the edit label gets a 1-px negative bottom margin; other scales
            // keep the margin set in XAML.
            if (SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100)
            {
                labelEditReport.Margin = new Thickness(6, 0, 0, -1);
            }

            // Both lists get the same trio of handlers: Return and double-click open a preview,
            // and selection changes update the edit button.
            listBoxReports.KeyDown += OnReportsKeyDown;
            listBoxReports.MouseDoubleClick += OnReportsMouseDoubleClick;
            listBoxReports.SelectionChanged += OnReportsSelectionChanged;

            listBoxGroupReports.KeyDown += OnGroupReportsKeyDown;
            listBoxGroupReports.MouseDoubleClick += OnGroupReportsMouseDoubleClick;
            listBoxGroupReports.SelectionChanged += OnGroupReportsSelectionChanged;

            // The recent list reacts on preview mouse down rather than on selection, so one click
            // launches the designer; see OnRecentReportsLeftMouseDown.
            listBoxRecentReports.PreviewMouseLeftButtonDown += OnRecentReportsLeftMouseDown;
            listBoxRecentReports.ContextMenuOpening += OnRecentReportsContextMenuOpening;

            // Each name resolves to a .png at 100% scale and to its _x2 variant otherwise, shown
            // at the fixed size given here.
            SetScaleBitmapImage("NewReport", ref imageNewReport, 16, 16);
            SetScaleBitmapImage("EditReport", ref imageEditReport, 16, 16);
            SetScaleBitmapImage("OpenWhite", ref imageOpenReport, 32, 32);

            var imageShowOptions = SetScaleBitmapImage("AppOptions/ShowAppOptions", 64d, 64d);
            imageShowOptions.IsHitTestVisible = true;
            buttonShowAppOptions.Content = imageShowOptions;

            buttonPlatformWinForms.Content = SetScaleBitmapImage("Platforms/WinForms", 52d, 52d);
            buttonPlatformWpf.Content = SetScaleBitmapImage("Platforms/WPF", 52d, 52d);
            buttonPlatformJs.Content = SetScaleBitmapImage("Platforms/Js", 52d, 52d);
            buttonPlatformFlex.Content = SetScaleBitmapImage("Platforms/Flex", 52d, 52d);

            // Stays hidden until LoadAppSettingsAsync decides whether the options panel starts
            // open; the button only appears while the panel is closed.
            buttonShowAppOptions.Visibility = Visibility.Collapsed;
            hamburgerButton.Checked += OnHamburgerChecked;
            hamburgerButton.Unchecked += OnHamburgerUnchecked;
            this.timerAppOptions.Tick += OnAppTimerOptionsTick;

            // Ends the block started by BlockRunning. The timer is stopped first so the tick fires
            // only once per block.
            this.blockRunningTimer.Tick += (c, d) =>
            {
                this.blockRunningTimer.Stop();
                this.IsRunBlocked = false;
            };

            // Runs before InitMenu has created itemRecent; Localize treats that null like a
            // checked Recent item.
            Localize();
        }
        /// <summary>
        /// Pushes the current localization strings into every label, header and tooltip, including
        /// those owned by the viewer, login and recent-list elements. It runs from the constructor
        /// and again after each language change in OnSelectLanguageClick.
        /// </summary>
        private void Localize()
        {
            this.buttonShowMore.Content = StiLocalization.Get("Buttons", "ShowMore");
            this.buttonShowLess.Content = StiLocalization.Get("Buttons", "ShowLess");
            this.labelNewReport.Text = StiLocalization.Get("Gui", "colorpickerdialog_newcolorlabel");
            this.labelEditReport.Text = StiLocalization.Get("MainMenu", "menuEditEdit");
            this.labelAddAPlace.Text = StiLocalization.Get("Cloud", "AddAPlace");
            this.labelRecent.Text = StiLocalization.Get("FormDatabaseEdit", "RecentConnections");
            // The category caption shows the Recent text only in Recent mode, or before the menu
            // exists. Otherwise it keeps the place name set by OnPlaceModeClick.
            if (this.itemRecent == null || this.itemRecent.IsChecked)
                this.labelCategory.Text = StiLocalization.Get("FormDatabaseEdit", "RecentConnections");
            this.ciEditReport.Header = StiLocalization.Get("MainMenu", "menuEditEdit");
            panelAppOptions.PlatformsText = StiLocalization.Get("Cloud", "Platforms");
            panelAppOptions.ThemesText = StiLocalization.Get("Wizards", "Themes");
            buttonShowAppOptions.ToolTip = StiLocalization.Get("FormOptions", "title");
            this.miRecentOpen.Header = StiLocalization.Get("Buttons", "Open");
            this.miRecentRemove.Header = StiLocalization.Get("Buttons", "Remove");
            this.labelOpenReport.Text = StiLocalization.Get("Wizards", "OpenExistingReport");
            // The language button shows the culture name in upper case; for example "en" becomes
            // "EN".
            this.biSelectLanguage.Header = StiLocalization.CultureName.ToUpperInvariant();

            if (this.viewerElement != null)
                this.viewerElement.Localize();

            this.loginControl.Localize();

            // Place context menus are rebuilt rather than relabelled, because
            // InitPlacesContextMenu creates fresh items with the current strings. Separators and
            // items without a context menu, such as Recent and Add a place, are skipped.
            foreach (var item in menuCategories.Items)
            {
                var menuItem = item as DemoMenuItem1_40;
                if (menuItem != null && menuItem.ContextMenu != null)
                    this.InitPlacesContextMenu(menuItem);
            }

            if (this.recentListElement != null)
                this.recentListElement.Localize();
        }
        /// <summary>
        /// Reflects stored settings in the options panel: it checks the platform and theme toggles,
        /// opens or hides the panel, then applies the saved view mode. ThisLoaded calls it before
        /// InitMenu, so CurrentInfo is still null and the loaders exit at once; the real load
        /// happens when InitMenu selects a place.
        /// </summary>
        private async Task LoadAppSettingsAsync()
        {
            var platformType = this.GetPlatformSettings();

            // Any value other than WinForms, JavaScript or Flex, including WPF itself, checks the
            // WPF button.
            switch (platformType)
            {
                case Stimulsoft.Base.Design.StiPlatformType.WinForms:
                    buttonPlatformWinForms.IsChecked = true;
                    break;

                case Stimulsoft.Base.Design.StiPlatformType.JavaScript:
                    buttonPlatformJs.IsChecked = true;
                    break;

                case Stimulsoft.Base.Design.StiPlatformType.Flex:
                    buttonPlatformFlex.IsChecked = true;
                    break;

                default:
                    buttonPlatformWpf.IsChecked = true;
                    break;
            }

            // Stored before ThisLoaded attaches the Checked handlers, so checking the toggles
            // above doesn't write the setting back.
            this.currentPlatformType = platformType;

            // A style with no case here leaves every theme button unchecked.
            switch (StiThemesHelper.CurrentOffice2013Style)
            {
                case StiOffice2013ThemeStyle.Blue:
                    buttonThemeBlue.IsChecked = true;
                    break;

                case StiOffice2013ThemeStyle.Carmin:
                    buttonThemeCarmine.IsChecked = true;
                    break;

                case StiOffice2013ThemeStyle.Green:
                    buttonThemeGreen.IsChecked = true;
                    break;

                case StiOffice2013ThemeStyle.Orange:
                    buttonThemeOrange.IsChecked = true;
                    break;

                case StiOffice2013ThemeStyle.Purple:
                    buttonThemePurple.IsChecked = true;
                    break;

                case StiOffice2013ThemeStyle.Teal:
                    buttonThemeTeal.IsChecked = true;
                    break;

                case StiOffice2013ThemeStyle.Violet:
                    buttonThemeViolet.IsChecked = true;
                    break;
            }
            
            // Defaults to true, so on a first run the panel starts open and the timer hides it
            // after a minute.
            if (StiSettings.GetBool("StimulsoftDesignerApp", "ShowAppOptions", true))
            {
                // Y = 0 puts the panel in view; OnAppShowOptionsUnchecked slides it to Y = 150.
                panelAppOptionsTT.Y = 0;
                buttonShowAppOptions.IsChecked = true;                
                
                timerAppOptions.Start();
            }
            else
            {
                buttonShowAppOptions.Visibility = Visibility.Visible;
            }

            var viewMode = StiViewMode.Thumbnails;
            // The mode is stored as its enum name, for example "DetailedList". When TryParse
            // fails, it sets viewMode to the enum's default value rather than keeping Thumbnails.
            var viewModeVal = StiSettings.GetStr("StimulsoftDesignerApp", "ViewMode", StiViewMode.Thumbnails.ToString());
            if (viewModeVal != null)
                Enum.TryParse(viewModeVal, out viewMode);

            if (viewMode == StiViewMode.DetailedList)
                await SetDetailedListViewModeAsync();
            else
                await SetThumbnailsViewModeAsync();

        }
        /// <summary>
        /// Default platform depends on display scale: WinForms at 100%, WPF otherwise. A saved
        /// "CurrentPlatformType" replaces the default; an unparsable value leaves the enum's
        /// default value, because TryParse overwrites its output on failure.
        /// </summary>
        private Stimulsoft.Base.Design.StiPlatformType GetPlatformSettings()
        {
            var platformType = SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100 ? Stimulsoft.Base.Design.StiPlatformType.WinForms : Stimulsoft.Base.Design.StiPlatformType.WPF;

            StiSettings.Load();
            var platformVal = StiSettings.GetStr("StimulsoftDesignerApp", "CurrentPlatformType", platformType.ToString());
            if (platformVal != null)
                Enum.TryParse(platformVal, out platformType);

            return platformType;
        }
        /// <summary>
        /// Follows the same Load, Set, Save order used for every setting in this window.
        /// </summary>
        private void SaveAppOptionsVisibility(bool value)
        {
            StiSettings.Load();
            StiSettings.Set("StimulsoftDesignerApp", "ShowAppOptions", value);
            StiSettings.Save();
        }
        /// <summary>
        /// Saves the field as it is when called. The Show more/less handlers call this after
        /// switching modes, so the value stored is the mode chosen.
        /// </summary>
        private void SaveViewMode()
        {
            StiSettings.Load();
            StiSettings.Set("StimulsoftDesignerApp", "ViewMode", viewMode.ToString());
            StiSettings.Save();
        }
        /// <summary>
        /// At 100% scale it loads "Images/{name}.png" at its native size; otherwise it loads
        /// "Images/{name}_x2.png" and lets it shrink uniformly into the image's size. For example,
        /// "Folder" at 150% becomes "Folder_x2.png".
        /// </summary>
        private void SetFolderBitmapImage(ref Image image, string name)
        {
            string path = null;
            var stretch = Stretch.None;
            if (SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100)
            {
                path = string.Format("/Viewer;component/Images/{0}.png", name);
                stretch = Stretch.None;
            }
            else
            {
                path = string.Format("/Viewer;component/Images/{0}_x2.png", name);
                stretch = Stretch.Uniform;
            }

            image.Stretch = stretch;
            image.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
        }
        /// <summary>
        /// Starts the one-second guard. Launch handlers call it right after checking IsRunBlocked,
        /// so a second click within that second is ignored.
        /// </summary>
        internal void BlockRunning()
        {
            this.IsRunBlocked = true;
            this.blockRunningTimer.Start();
        }
        /// <summary>
        /// Returns a new Image of the given size, using the same scale rule for picking the asset.
        /// Hit testing is off so clicks pass to the button or row that hosts it.
        /// </summary>
        public static Image SetScaleBitmapImage(string name, double width, double height)
        {
            string path = null;
            var stretch = Stretch.None;
            if (SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100)
            {
                path = string.Format("/Viewer;component/Images/{0}.png", name);
                stretch = Stretch.None;
            }
            else
            {
                path = string.Format("/Viewer;component/Images/{0}_x2.png", name);
                stretch = Stretch.Uniform;
            }

            return new Image
            {
                Width = width,
                Height = height,
                Stretch = stretch,
                Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute)),
                IsHitTestVisible = false
            };
        }
        /// <summary>
        /// Fills an existing image at the given size with the same scale-dependent asset choice.
        /// The constructor uses it for images named in XAML.
        /// </summary>
        public static void SetScaleBitmapImage(string name, ref Image image, int width, int height)
        {
            string path = null;
            var stretch = Stretch.Uniform;
            if (SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100)
            {
                path = string.Format("/Viewer;component/Images/{0}.png", name);
                stretch = Stretch.None;
            }
            else
            {
                path = string.Format("/Viewer;component/Images/{0}_x2.png", name);
                stretch = Stretch.Uniform;
            }

            image.Width = width;
            image.Height = height;
            image.Stretch = stretch;
            image.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
            image.IsHitTestVisible = false;
        }
        /// <summary>
        /// Fixed 18×18 variant used for icons in list rows.
        /// </summary>
        public static void SetScaleBitmapImage(string name, ref Image image)
        {
            string path = null;
            var stretch = Stretch.None;
            if (SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100)
            {
                path = string.Format("/Viewer;component/Images/{0}.png", name);
                stretch = Stretch.None;
            }
            else
            {
                path = string.Format("/Viewer;component/Images/{0}_x2.png", name);
                stretch = Stretch.Uniform;
            }

            image.Width = 18;
            image.Height = 18;
            image.Stretch = stretch;
            image.Source = new BitmapImage(new Uri(path, UriKind.RelativeOrAbsolute));
            image.IsHitTestVisible = false;
        }
        /// <summary>
        /// Turns a file name into a display title: it strips the numeric prefix, then puts a space
        /// before each upper-case letter after the first, unless a '-' precedes it. For example,
        /// "03.SimpleList.mrt" becomes "SimpleList" and then "Simple List".
        /// </summary>
        private string GetReportName(FileInfo fi)
        {
            var sb = new StringBuilder(GetNameWithoutIndex(Path.GetFileNameWithoutExtension(fi.FullName)));

            for (int index = 1; index < sb.Length; index++)
            {
                if (Char.IsUpper(sb[index]) && (index > 0) && (sb[index - 1] != '-'))
                {
                    sb.Insert(index, ' ');
                    // Steps past the letter that was just shifted right. Without this the same
                    // letter would be tested again, now preceded by the inserted space, and the
                    // loop would keep inserting spaces.
                    index++;
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Removes leading digits and at most one dot: "12.Invoice" gives "Invoice", and "3D
        /// Charts" gives "D Charts" because no dot is needed. The original name is returned when
        /// nothing would be left, so "2024" and "5." stay as they are.
        /// </summary>
        private string GetNameWithoutIndex(string name)
        {
            var sb = new StringBuilder(name);
            while (sb.Length > 0)
            {
                if (char.IsDigit(sb[0]))
                {
                    sb = sb.Remove(0, 1);
                }
                else if (sb[0] == '.')
                {
                    sb = sb.Remove(0, 1);

                    // A dot followed by only whitespace counts as an empty name, so the original
                    // is kept.
                    if (!string.IsNullOrWhiteSpace(sb.ToString().TrimStart()))                    
                        break;
                    
                    return name;
                }
                else
                    break;
            }

            var result = sb.ToString();
            if (string.IsNullOrWhiteSpace(result))
            {
                return name;
            }

            return result;
        }

        /// <summary>
        /// Moves thumbnail extraction to the thread pool so several templates can be read while the
        /// UI stays responsive.
        /// </summary>
        private Task<StiThumbnailReport> LoadReportFileAsync(int index, FileInfo fi)
        {
            return Task.Run(() => LoadReportFileTask(index, fi));
        }
        /// <summary>
        /// Runs on a pool thread and builds no UI objects. Any failure to read the template yields
        /// null, and the caller skips null results.
        /// </summary>
        private StiThumbnailReport LoadReportFileTask(int index, FileInfo fi)
        {
            try
            {
                var buffer = StiThumbnailHelper.GetThumbnailFromTemplate(fi.FullName);
                return new StiThumbnailReport
                {
                    Index = index,
                    Image = buffer,
                    Path = fi.FullName,
                    Name = GetReportName(fi)
                };
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Fills the thumbnail list from one folder of the current place. The folder is the
        /// favorite folder if set, else the place root if it holds reports, else the first
        /// subfolder. Thumbnails are extracted five at a time and added in file order.
        /// </summary>
        private async Task LoadDefaultReportsAsync()
        {
            var dir = GetCurrentDirectory();
            if (dir == null)
                return;

            // Cleared before the try, so a failed scan leaves an empty list rather than stale
            // tiles.
            this.listBoxReports.Items.Clear();

            try
            {
                var dirs = GetReportDirectories(dir);

                DirectoryInfo searchDir = null;
                if (!string.IsNullOrWhiteSpace(CurrentInfo.FavoriteFolder))
                {
                    // "_root_" is the marker for the place folder itself; combining the place path
                    // with an empty string gives the root.
                    var relativePath = CurrentInfo.FavoriteFolder == "_root_" ? string.Empty : CurrentInfo.FavoriteFolder;
                    var path = Path.Combine(dir.FullName, relativePath);
                    // If the favorite folder no longer exists, the first subfolder is used
                    // instead, or nothing when there are no subfolders.
                    searchDir = Directory.Exists(path) ? new DirectoryInfo(path) : dirs.FirstOrDefault();
                }
                else if (ReportFilesFilter.SelectMany(x => dir.GetFiles(x)).ToArray().Length > 0)                
                {
                    searchDir = dir;
                }
                else if (dirs.Length > 0)
                {
                    searchDir = dirs[0];
                }

                if (searchDir != null)
                {
                    var defaultReportFiles = ReportFilesFilter.SelectMany(x => searchDir.GetFiles(x)).ToArray();

                    // Shared by every batch so the fade-in keeps stepping 20 ms per tile across
                    // batches.
                    int delay = 0;
                    int index = 0;

                    var tasks = new List<Task<StiThumbnailReport>>();
                    foreach (var fi in defaultReportFiles)
                    {
                        tasks.Add(this.LoadReportFileAsync(index, fi));

                        // With 12 files the batches are 5, 5 and the tail of 2 handled below.
                        // WhenAll lets each batch's extractions run in parallel, and the task list
                        // keeps file order when the tiles are added.
                        if (tasks.Count == 5)
                        {
                            await Task.WhenAll(tasks.ToArray());

                            foreach (var task in tasks)
                            {
                                if (task.Result != null)
                                    AddThumbnailItem(task.Result, ref delay);
                            }

                            tasks.Clear();
                        }
                    }

                    // Adds the last partial batch, if any.
                    if (tasks.Count > 0)
                    {
                        await Task.WhenAll(tasks.ToArray());

                        foreach (var task in tasks)
                        {
                            if (task.Result != null)
                                AddThumbnailItem(task.Result, ref delay);
                        }

                        tasks.Clear();
                    }

                    tasks = null;
                }
            }
            catch
            {
            }

            // After half a second, centres the selection that AddThumbnailItem restored from
            // CurrentReportPath.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.5) };
            timer.Tick += (c, d) =>
            {
                timer.Stop();
                if (this.listBoxReports.SelectedItem != null)
                    this.listBoxReports.ScrollToCenterOfView(this.listBoxReports.SelectedItem);
            };
            timer.Start();
        }
        /// <summary>
        /// Builds the grouped list. Each folder that holds reports gets a pinnable header item
        /// (DemoReportsListBoxItem2) tagged "_root_" or with the folder name, followed by one row
        /// per file (DemoReportsListBoxItem1) tagged with its FileInfo. A header is pinned when its
        /// tag matches FavoriteFolder, ignoring case.
        /// </summary>
        private async Task LoadCategoryReportsAsync()
        {
            // Cleared before the directory check, so a missing place folder leaves the list empty.
            this.listBoxGroupReports.Items.Clear();

            var dir = GetCurrentDirectory();
            if (dir == null)
                return;
            
            var count = 0;
            try
            {
                var defaultReportFiles = ReportFilesFilter.SelectMany(x => dir.GetFiles(x)).ToArray();
                if (defaultReportFiles.Length > 0)
                {
                    var defaultReportsItem = new DemoReportsListBoxItem2 { Content = "Root", Tag = "_root_" };

                    if (CurrentInfo.FavoriteFolder != null && CurrentInfo.FavoriteFolder.ToLowerInvariant() == "_root_")
                    {
                        defaultReportsItem.IsPin = true;
                    }

                    defaultReportsItem.IsPinChanged += OnCategoryIsPinChanged;
                    this.listBoxGroupReports.Items.Add(defaultReportsItem);

                    foreach (var defaultReportFile in defaultReportFiles)
                    {
                        var image = new Image { Margin = new Thickness(2, 0, 6, 0) };
                        SetScaleBitmapImage(defaultReportFile.Extension == ".sbi" ? "Dashboard" : "Report", ref image);
                        // Root rows show the raw file name, while subfolder rows below pass it
                        // through GetNameWithoutIndex.
                        var label = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Text = Path.GetFileNameWithoutExtension(defaultReportFile.FullName) };
                        var sp = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Orientation = Orientation.Horizontal, IsHitTestVisible = false };
                        sp.Children.Add(image);
                        sp.Children.Add(label);
                        var item = new DemoReportsListBoxItem1 { Tag = defaultReportFile, Content = sp };
                        this.listBoxGroupReports.Items.Add(item);

                        count++;
                        // Every 10 rows the method yields with Task.Delay(1), so the dispatcher
                        // can render and handle input during a long listing. The counter carries
                        // over from the root into the subfolders.
                        if (count == 10)
                        {
                            count = 0;
                            await Task.Delay(1);
                        }
                    }
                }
            }
            catch
            {
            }
            
            try
            {
                var dirs = this.GetReportDirectories(dir);

                foreach (var subDir in dirs)
                {
                    // Each subfolder has its own try, so an unreadable folder is skipped and the
                    // rest are still listed.
                    try
                    {
                        var files = ReportFilesFilter.SelectMany(x => subDir.GetFiles(x)).ToArray();
                        if (files.Length > 0)
                        {
                            var reportsItem = new DemoReportsListBoxItem2 { Content = this.GetNameWithoutIndex(subDir.Name), Tag = subDir.Name };

                            if (CurrentInfo.FavoriteFolder != null && CurrentInfo.FavoriteFolder.ToLowerInvariant() == subDir.Name.ToLowerInvariant())
                            {
                                reportsItem.IsPin = true;
                            }

                            reportsItem.IsPinChanged += OnCategoryIsPinChanged;
                            this.listBoxGroupReports.Items.Add(reportsItem);
                            
                            foreach (var file in files) 
                            {                                
                                var image = new Image { Margin = new Thickness(2, 0, 6, 0) };
                                SetScaleBitmapImage(file.Extension == ".sbi" ? "Dashboard" : "Report", ref image);
                                var label = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Text = this.GetNameWithoutIndex(Path.GetFileNameWithoutExtension(file.FullName)) };
                                var sp = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Orientation = Orientation.Horizontal, IsHitTestVisible = false };
                                sp.Children.Add(image);
                                sp.Children.Add(label);
                                var item = new DemoReportsListBoxItem1 { Tag = file, Content = sp };
                                this.listBoxGroupReports.Items.Add(item);

                                // Subfolder rows are compared with CurrentReportPath and
                                // reselected with the lock set; root rows are not compared.
                                if (file.FullName == this.CurrentReportPath)
                                {
                                    this.lockListBoxGroupReports = true;
                                    this.listBoxGroupReports.SelectedItem = item;
                                    this.lockListBoxGroupReports = false;
                                }

                                count++;
                                if (count == 10)
                                {
                                    count = 0;
                                    await Task.Delay(1);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            { 
            }

            if (this.listBoxGroupReports.SelectedItem != null)
                this.listBoxGroupReports.ScrollToCenterOfView(this.listBoxGroupReports.SelectedItem);
        }
        /// <summary>
        /// Returns null when no place is chosen or its folder no longer exists; callers take null
        /// as "nothing to load".
        /// </summary>
        private DirectoryInfo GetCurrentDirectory()
        {
            if (CurrentInfo == null)
                return null;

            var dir = new DirectoryInfo(CurrentInfo.Path);
            if (dir.Exists)
                return dir;

            return null;
        }
        /// <summary>
        /// Lists the immediate subfolders, skipping any whose name starts with ".stimulsoft" in any
        /// case. A null directory gives null, which BuildReportCategoryList treats like an empty
        /// list.
        /// </summary>
        private DirectoryInfo[] GetReportDirectories(DirectoryInfo dir)
        {
            if (dir == null)
                return null;

            return dir.GetDirectories().Where(d => !d.Name.StartsWithInvariantIgnoreCase(".stimulsoft")).ToArray();
        }

        /// <summary>
        /// Reads the 15 recent-file slots, "RecentFile0" to "RecentFile14" under "StiDesigner". It
        /// skips empty slots and files that no longer exist. Each entry keeps its slot number in
        /// Index, so removal can clear the right key.
        /// </summary>
        private void LoadRecent()
        {
            this.listBoxRecentReports.Items.Clear();
            var recentFilesList = new List<StiRecentFile>();

            StiSettings.ReLoad();
            for (int i = 0; i < 15; i++)
            {
                string recent = StiSettings.GetStr("StiDesigner", "RecentFile" + i, null);
                if (recent != null && File.Exists(recent))
                    recentFilesList.Add(new StiRecentFile(recent, Path.GetFileNameWithoutExtension(recent)) { Index = i });
            }

            foreach (var item in recentFilesList)
            {
                var image = new Image { Margin = new Thickness(2, 0, 6, 0) };
                // Files ending in ".sbi" get the dashboard icon; everything else gets the report
                // icon.
                SetScaleBitmapImage(item.FileName.EndsWith(".sbi") ? "Dashboard" : "Report", ref image);
                var label = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Text = item.DisplayName };
                var sp = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Orientation = Orientation.Horizontal, IsHitTestVisible = false };
                sp.Children.Add(image);
                sp.Children.Add(label);
                var recentItem = new DemoReportsListBoxItem1 { Tag = item, Content = sp };
                listBoxRecentReports.Items.Add(recentItem);
            }
        }
        /// <summary>
        /// Decodes the thumbnail bytes into a BitmapImage and adds a tile with the name below the
        /// picture. While animCount is at least 0 the tile starts transparent and fades in over 80
        /// ms, the first after 0 ms, the next after 20 ms, and so on.
        /// </summary>
        private void AddThumbnailItem(StiThumbnailReport thumbnail, ref int delay)
        {
            var imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.StreamSource = new MemoryStream(thumbnail.Image);
            imageSource.EndInit();
            var image = new Image { Source = imageSource, Stretch = Stretch.Uniform, Width = StiThumbnailHelper.DefaultImageSize, Height = StiThumbnailHelper.DefaultImageSize };
            var label = new TextBlock { TextAlignment = TextAlignment.Center, Margin = new Thickness(0, 2, 0, 0), Text = thumbnail.Name, TextWrapping = TextWrapping.WrapWithOverflow };
            var sp = new StackPanel { IsHitTestVisible = false };
            sp.Children.Add(image);
            sp.Children.Add(label);
            var item = new DemoReportsListBoxItem { Tag = thumbnail, Content = sp };

            if (animCount >= 0)
            {
                item.Opacity = 0;
                var animation = new DoubleAnimation { To = 1, BeginTime = TimeSpan.FromMilliseconds(delay), Duration = TimeSpan.FromMilliseconds(80) };
                item.BeginAnimation(OpacityProperty, animation);

                delay += 20;
                animCount--;
            }

            this.listBoxReports.Items.Add(item);

            // Reselects the report shown before the reload. SelectionChanged still runs for this;
            // the flag only mutes double-click.
            if (thumbnail.Path == CurrentReportPath)
            {
                this.lockListBoxReports = true;
                this.listBoxReports.SelectedItem = item;
                this.lockListBoxReports = false;
            }
        }

        /// <summary>
        /// Replaces the picture of an existing tile. It relies on the layout built by
        /// AddThumbnailItem: a StackPanel whose first child is the Image. A null item or buffer
        /// does nothing.
        /// </summary>
        internal void UpdateItemThumbnail(DemoReportsListBoxItem item, byte[] buffer)
        {
            if (item == null || buffer == null)
                return;

            var image = (Image)((StackPanel)item.Content).Children[0];
            var imageSource = new BitmapImage();
            imageSource.BeginInit();
            imageSource.StreamSource = new MemoryStream(buffer);
            imageSource.EndInit();
            image.Source = imageSource;
        }
        /// <summary>
        /// Creates the viewer on first use, shows it in the preview presenter and renders the given
        /// path. InitializeViewer passes null to show an empty viewer.
        /// </summary>
        private void PreviewReport(string path, DemoReportsListBoxItem item = null)
        {
            if (viewerElement == null)
            {
                viewerElement = new StiViewerElement(this, toolbarStyle);
            }

            presenterPreview.Content = viewerElement;

            viewerElement.RenderReport(path, item);
        }
        /// <summary>
        /// Acts only in DetailedList mode, so Return or double-click on the hidden list does
        /// nothing. showNull decides whether an empty selection clears the preview; every caller
        /// here passes false.
        /// </summary>
        private void ProcessShowGroupReportsSelection(bool showNull)
        {
            if (viewMode != StiViewMode.DetailedList)
                return;

            var item = this.listBoxGroupReports.SelectedItem as DemoReportsListBoxItem1;
            if (item != null)
            {
                var fi = (FileInfo)item.Tag;
                this.PreviewReport(fi.FullName);
            }
            else if (showNull)
            {
                this.PreviewReport(null);
            }
        }
        /// <summary>
        /// Thumbnail counterpart of the method above. It also passes the tile so the viewer can
        /// work with the item that holds the report.
        /// </summary>
        private void ProcessShowReportsSelection(bool showNull)
        {
            if (viewMode != StiViewMode.Thumbnails)
                return;

            var item = this.listBoxReports.SelectedItem as DemoReportsListBoxItem;
            if (item != null)
            {
                var thumbnail = (StiThumbnailReport)item.Tag;
                this.PreviewReport(thumbnail.Path, item);
            }
            else if (showNull)
            {
                this.PreviewReport(null);
            }
        }

        /// <summary>
        /// Builds a place's menu header. It uses the custom icon at the path from
        /// StiPlaceIconHelper when that file exists and decodes, and otherwise falls back to the
        /// bundled folder asset. Reading the bytes first means the icon file isn't held open.
        /// </summary>
        private StackPanel CreateFolderItemContent(ref TextBlock label, string iconName, StiCategoryInfo info)
        {            
            var icon = new Image { Width = 32, Height = 32, VerticalAlignment = VerticalAlignment.Center, IsHitTestVisible = false };            
            string iconPath = StiPlaceIconHelper.GetIconPath(info.Path);
            if (File.Exists(iconPath))
            {
                try
                {
                    byte[] buffer = File.ReadAllBytes(iconPath);
                    var imageSource = new BitmapImage();
                    imageSource.BeginInit();
                    imageSource.StreamSource = new MemoryStream(buffer);
                    imageSource.EndInit();

                    icon.Stretch = Stretch.Uniform;
                    icon.Source = imageSource;
                }
                catch { }
            }
            // Source is still null when there is no custom icon or when decoding threw, so the
            // built-in asset is used.
            if (icon.Source == null)
                SetFolderBitmapImage(ref icon, iconName);

            label.Margin = new Thickness(6, 0, 0, 0);
            label.VerticalAlignment = VerticalAlignment.Center;

            return new StackPanel
            {
                IsHitTestVisible = false,
                VerticalAlignment = VerticalAlignment.Center,
                Orientation = Orientation.Horizontal,
                Children = { icon, label }
            };
        }
        /// <summary>
        /// Same icon rule as CreateFolderItemContent, applied to the existing header image. Source
        /// is cleared first so a failed custom icon is detected and replaced by the fallback.
        /// </summary>
        private void UpdateCategoryIcon(ref Image image, string iconName, StiCategoryInfo info)
        {            
            image.Source = null;
            
            string iconPath = StiPlaceIconHelper.GetIconPath(info.Path);
            if (File.Exists(iconPath))
            {
                try
                {
                    byte[] buffer = File.ReadAllBytes(iconPath);
                    var imageSource = new BitmapImage();
                    imageSource.BeginInit();
                    imageSource.StreamSource = new MemoryStream(buffer);
                    imageSource.EndInit();

                    image.Stretch = Stretch.Uniform;
                    image.Source = imageSource;
                }
                catch { }
            }

            if (image.Source == null)
                SetFolderBitmapImage(ref image, iconName);
        }
        /// <summary>
        /// Puts the Recent icon and caption into the header shown above the lists.
        /// </summary>
        private void UpdateCategoryIcon_Recent(ref Image image)
        {
            image.Source = null;

            if (image.Source == null)
                SetFolderBitmapImage(ref image, "RecentFiles");

            labelCategory.Text = StiLocalization.Get("FormDatabaseEdit", "RecentConnections");
        }
        /// <summary>
        /// Header for fixed menu entries such as Recent and Add a place. The label passed by ref
        /// keeps its identity, so Localize can later change its text in place.
        /// </summary>
        private StackPanel CreateItemContent(ref TextBlock label, string iconName, double width, double height)
        {
            var image = SetScaleBitmapImage(iconName, width, height);
            image.VerticalAlignment = VerticalAlignment.Center;
            label.Margin = new Thickness(6, 0, 0, 0);
            label.VerticalAlignment = VerticalAlignment.Center;

            return new StackPanel
            {
                IsHitTestVisible = false,
                VerticalAlignment = VerticalAlignment.Center,
                Orientation = Orientation.Horizontal,
                Children = { image, label }
            };
        }

        /// <summary>
        /// Every launch goes through StiDesignerLauncher with the platform chosen in the options
        /// panel.
        /// </summary>
        internal void RunDesigner(string path, StiDesignerRunMode mode, Stimulsoft.Base.Design.StiDesignerType designerType)
        {            
            StiDesignerLauncher.RunDesigner(this.currentPlatformType, designerType, path, null, mode, this.Data);
        }

        /// <summary>
        /// Starts the designer on a wizard instead of a file, again with the chosen platform and
        /// the places model.
        /// </summary>
        internal void RunDesigner(Stimulsoft.Base.Design.StiDesignerType designerType, StiDesignerWizardServiceType wizardType)
        {
            StiDesignerLauncher.RunWizardDesigner(this.currentPlatformType, designerType, wizardType, this.Data);
        }

        /// <summary>
        /// Always opens the template with the MRT designer type, whatever its file name.
        /// </summary>
        internal void RunTemplateInDesigner(string path)
        {
            StiDesignerLauncher.RunCustomWizardDesigner(this.currentPlatformType, Stimulsoft.Base.Design.StiDesignerType.MRT, path);
        }

        /// <summary>
        /// Edits the selected report of whichever list is live. The grouped list counts only when
        /// it is visible and fully opaque, since the collapsed sidebar fades it to 0. Both branches
        /// launch the MRT designer type.
        /// </summary>
        private void EditReportInReportsList()
        {
            if (listBoxGroupReports.Visibility == Visibility.Visible && listBoxGroupReports.Opacity == 1)
            {
                var fileItem = listBoxGroupReports.SelectedItem as DemoReportsListBoxItem1;
                if (fileItem != null && fileItem.Tag is FileInfo)
                {
                    this.RunDesigner(((FileInfo)fileItem.Tag).FullName, StiDesignerRunMode.Edit, StiDesignerType.MRT);
                    return;
                }
            }
            else
            {
                var thumbnailItem = listBoxReports.SelectedItem as DemoReportsListBoxItem;
                if (thumbnailItem != null && thumbnailItem.Tag is StiThumbnailReport)
                {
                    this.RunDesigner(((StiThumbnailReport)thumbnailItem.Tag).Path, StiDesignerRunMode.Edit, StiDesignerType.MRT);
                    return; 
                }
            }
        }
           
        private void InitMenu()
        {
            // Guards against a null Data, so the menu can still be built with no places.
            if (this.Data == null)
                this.Data = new StiCategoriesData();

            // Recent always sits at menu index 0 and its separator at 1; places start at index 2,
            // which OnAddPlaceClick and OnPlaceContextMenuRemoveClick count on.
            this.itemRecent = new DemoMenuItem1_40
            {
                IsCheckable = true,
                Header = this.CreateItemContent(ref labelRecent, "RecentFiles", 32, 32)
            };
            this.itemRecent.Click += this.OnRecentModeClick;

            this.separatorRecent = new Separator();

            this.menuCategories.Items.Add(this.itemRecent);
            this.menuCategories.Items.Add(this.separatorRecent);

            // One checkable item per place, tagged with its StiCategoryInfo so click and
            // context-menu handlers can reach the place.
            foreach (var info in this.Data.Categories)
            {
                var label = new TextBlock { Text = info.Name };
                var item = new DemoMenuItem1_40
                {
                    IsCheckable = true,
                    Header = this.CreateFolderItemContent(ref label, "Folder", info),
                    Tag = info
                };

                this.folderItems.Add(item);

                item.Click += this.OnPlaceModeClick;
                this.InitPlacesContextMenu(item);

                this.menuCategories.Items.Add(item);
            }

            
            // Separates the places from the trailing Add a place entry.
            this.menuCategories.Items.Add(new Separator());
            
            var add = new DemoMenuItem1_40
            {
                Header = this.CreateItemContent(ref this.labelAddAPlace, "AddAPlace", 32, 32)
            };
            add.Click += this.OnAddPlaceClick;
            this.menuCategories.Items.Add(add);

            // With no places the separator under Recent would sit alone, so it is hidden.
            if (this.demoFolderCount == 0 && this.folderItems.Count == 0)
                this.separatorRecent.Visibility = Visibility.Collapsed;

            var hasSelection = false;

            // Restores the last selection. The Recent flag wins; otherwise the place whose Path
            // equals CurrentFolder is selected.
            if (this.Data.CurrentFolder != null)
            {
                if (this.Data.IsRecentFolderSelected)
                {
                    hasSelection = true;
                    this.OnRecentModeClick(itemRecent, null);
                }
                else
                {
                    foreach (var info in this.Data.Categories)
                    {
                        if (info.Path == this.Data.CurrentFolder)
                        {
                            hasSelection = true;
                            // Matches the menu item by reference to the same info object, so the
                            // item and the category must share the instance set as Tag.
                            var item = folderItems.FirstOrDefault(x => x.Tag == info);
                            this.SetPlaceMode(item);
                            break;
                        }
                    }
                }
            }

            // When nothing could be restored, the first place is chosen, or Recent when there are
            // none.
            if (!hasSelection)
            {
                if (this.folderItems.Count > 0)
                {
                    this.SetPlaceMode(this.folderItems[0]);
                }
                else
                {
                    this.OnRecentModeClick(itemRecent, null);
                }
            }
        }
        /// <summary>
        /// Selects a place from code, with lockPlaceModeRefresh set while OnPlaceModeClick runs up
        /// to its first await.
        /// </summary>
        private void SetPlaceMode(object sender)
        {
            this.lockPlaceModeRefresh = true;
            this.OnPlaceModeClick(sender, null);
            this.lockPlaceModeRefresh = false;
        }
        /// <summary>
        /// Shows an empty preview once. Later calls return at once because the flag stays set.
        /// </summary>
        private void InitializeViewer()
        {
            if (isViewerInitialized)
                return;

            isViewerInitialized = true;
            this.PreviewReport(null);
        }
        /// <summary>
        /// Gives a place item Edit and Delete entries. Each entry's Tag is the place item itself,
        /// which is how the handlers find the StiCategoryInfo.
        /// </summary>
        private void InitPlacesContextMenu(DemoMenuItem1_40 item)
        {
            var menu = new ContextMenu();

            var edit = new MenuItem { Tag = item, Header = StiLocalization.Get("QueryBuilder", "Edit") };
            edit.Click += OnPlaceContextMenuEditClick;
            menu.Items.Add(edit);
            var delete = new MenuItem { Tag = item, Header = StiLocalization.Get("Buttons", "Delete") };
            delete.Click += OnPlaceContextMenuRemoveClick;
            menu.Items.Add(delete);

            item.ContextMenu = menu;
        }
        /// <summary>
        /// Guesses a new place's favorite folder. It returns "_root_" if the folder holds reports
        /// directly, else the name of the first subfolder that does, else null. For example, with
        /// an empty root and subfolders "01.Basics" (no reports) and "02.Charts" (reports), the
        /// result is "02.Charts".
        /// </summary>
        private string FindDefaultFolder(string path)
        {
            var dir = new DirectoryInfo(path);
            try
            {                
                if (ReportFilesFilter.SelectMany(x => dir.GetFiles(x)).ToArray().Length > 0)
                {
                    return "_root_";
                }                
            }
            catch
            { }

            // A missing or unreadable path makes GetFiles or GetDirectories throw; each check is
            // caught separately, and the method falls through to null.
            try
            {
                var dirs = GetReportDirectories(dir);
                for (int i = 0; i < dirs.Length; i++)
                {
                    var subDir = dirs[i];
                    try
                    {
                        if (ReportFilesFilter.SelectMany(x => subDir.GetFiles(x)).ToArray().Length > 0)
                        {
                            return subDir.Name;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            { }


            return null;
        }
        /// <summary>
        /// Clears the init flag so OnRecentModeClick reloads the slots; as a side effect it also
        /// switches the view to Recent mode.
        /// </summary>
        private void RefreshRecentList()
        {
            this.isRecentInit = false;
            this.OnRecentModeClick(this.itemRecent, null);
        }
        /// <summary>
        /// Reloads whatever is on screen: the recent list, the thumbnails or the grouped list. F5
        /// and a favorite-folder change in thumbnails mode call it.
        /// </summary>
        private async Task RefreshViewFilesAsync()
        {
            if (this.isRefreshViewFilesNow)
                return;

            this.isRefreshViewFilesNow = true;

            if (this.itemRecent.IsChecked)
            {
                this.LoadRecent();
            }
            else if (viewMode == StiViewMode.Thumbnails)
            {
                await this.LoadDefaultReportsAsync();
            }
            else
            {
                await this.LoadCategoryReportsAsync();
            }

            this.isRefreshViewFilesNow = false;
        }
        /// <summary>
        /// viewMode is set first so handlers that run during the load already see the new mode. The
        /// panel and menu grow to 400 px over 150 ms, and the progress ring runs while the grouped
        /// list loads.
        /// </summary>
        private async Task SetDetailedListViewModeAsync()
        {
            viewMode = StiViewMode.DetailedList;
            var animation = new DoubleAnimation { To = 400, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
            Storyboard.SetTarget(animation, panelReports);
            Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

            var animation2 = new DoubleAnimation { To = 400, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
            Storyboard.SetTarget(animation2, menuCategories);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(FrameworkElement.WidthProperty));

            var story = new Storyboard { Children = { animation, animation2 } };
            story.Begin();

            listBoxReports.Visibility = Visibility.Collapsed;
            this.panelRecent.Visibility = Visibility.Collapsed;
            listBoxGroupReports.Visibility = Visibility.Visible;
            buttonShowMore.Visibility = Visibility.Collapsed;
            progress.IsActive = true;
            await this.LoadCategoryReportsAsync();
            progress.IsActive = false;
            buttonShowLess.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Mirror of the detailed switch: width goes back to 180 px and the thumbnails reload from
        /// the favorite or default folder.
        /// </summary>
        private async Task SetThumbnailsViewModeAsync()
        {
            viewMode = StiViewMode.Thumbnails;
            var animation = new DoubleAnimation { To = 180, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
            Storyboard.SetTarget(animation, panelReports);
            Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

            var animation2 = new DoubleAnimation { To = 180, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
            Storyboard.SetTarget(animation2, menuCategories);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(FrameworkElement.WidthProperty));

            var story = new Storyboard { Children = { animation, animation2 } };
            story.Begin();

            buttonShowLess.Visibility = Visibility.Collapsed;
            this.panelRecent.Visibility = Visibility.Collapsed;
            buttonShowMore.Visibility = Visibility.Visible;
            listBoxReports.Visibility = Visibility.Visible;
            listBoxGroupReports.Visibility = Visibility.Collapsed;

            await this.LoadDefaultReportsAsync();
        }
        /// <summary>
        /// Fills either the reports context menu or the favorite-category submenu, depending on
        /// sender. There is one entry per subfolder that holds reports, checked when it is the
        /// current FavoriteFolder.
        /// </summary>
        private void BuildReportCategoryList(object sender)
        {
            if (sender == contextMenuReports)
            {
                this.contextMenuReports.Items.Clear();
            }
            else
            {
                this.buttonFavoriteCategory.Items.Clear();
            }

            var currentDir = GetCurrentDirectory();
            var dirs = GetReportDirectories(currentDir);
            // With no subfolders there is one checked entry for the place folder itself. It has no
            // click handler, and its text is empty when no place is selected.
            if (dirs == null || dirs.Length == 0)
            {
                var mi = new MenuItem
                {
                    Header = currentDir == null ? string.Empty : GetNameWithoutIndex(currentDir.Name),
                    Tag = currentDir == null ? string.Empty : currentDir.Name,
                    IsChecked = true
                };

                if (sender == contextMenuReports)
                {
                    this.contextMenuReports.Items.Add(mi);
                }
                else
                {
                    this.buttonFavoriteCategory.Items.Add(mi);
                }
            }
            else
            {
                dirs.ToList().ForEach(dir =>
                {
                    try
                    {
                        var files = ReportFilesFilter.SelectMany(x => dir.GetFiles(x)).ToArray();
                        // Subfolders without reports get no entry.
                        if (files.Length == 0)
                            return;

                        var mi = new MenuItem
                        {
                            Header = this.GetNameWithoutIndex(dir.Name),
                            Tag = dir.Name,
                            IsChecked = this.CurrentInfo != null && this.CurrentInfo.FavoriteFolder == dir.Name
                        };

                        // Picking an entry stores the folder name as FavoriteFolder and saves the
                        // places. The grouped list then pins the matching header and scrolls to
                        // it; the thumbnail list reloads instead.
                        mi.Click += async (sender2, e2) =>
                        {
                            var item = sender2 as MenuItem;
                            if (item == null) return;
                            this.CurrentInfo.FavoriteFolder = item.Tag as string;
                            
                            StiPlacesHelper.SaveDesignerSettings(this.Data);

                            if (viewMode == StiViewMode.DetailedList)
                            {
                                foreach (var resItem in listBoxGroupReports.Items)
                                {
                                    var i = resItem as DemoReportsListBoxItem2;
                                    if (i != null)
                                    {
                                        // Headers before the match are unpinned, the match is
                                        // pinned, and the loop returns there, so headers after it
                                        // are not visited.
                                        if (i.Tag as string == item.Tag as string)
                                        {
                                            i.IsPin = true;
                                            this.listBoxGroupReports.ScrollToCenterOfView(i);
                                            return;
                                        }
                                        else
                                        {
                                            i.IsPin = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                await this.RefreshViewFilesAsync();
                            }
                        };

                        if (sender == contextMenuReports)
                        {
                            this.contextMenuReports.Items.Add(mi);
                        }
                        else
                        {
                            this.buttonFavoriteCategory.Items.Add(mi);
                        }
                    }
                    catch
                    { }
                });
            }

            // For the submenu only: if every subfolder was skipped for lacking reports, it falls
            // back to a single checked entry for the place folder.
            if (sender == buttonFavoriteCategory && this.buttonFavoriteCategory.Items.Count == 0)
            {
                var mi = new MenuItem();
                mi.Header = GetNameWithoutIndex(currentDir.Name);
                mi.Tag = currentDir.Name;
                mi.IsChecked = true;

                if (sender == contextMenuReports)
                {
                    this.contextMenuReports.Items.Add(mi);
                }
                else
                {
                    this.buttonFavoriteCategory.Items.Add(mi);
                }
            }
        }
        /// <summary>
        /// Runs once: it detaches itself, then restores settings before attaching the toggle
        /// handlers, so restored states aren't saved back. It then loads the places model, builds
        /// the menu, which selects a place and loads its list, and after half a second selects and
        /// previews the first report.
        /// </summary>
        private async void ThisLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= this.ThisLoaded;
            StiLicense.LicenseChanged += this.OnLicenseChanged;

            await this.LoadAppSettingsAsync();

            // Must come before InitMenu, which builds the menu from this Data and restores its
            // selection.
            this.Data = StiPlacesHelper.LoadDesignerSettings();
            // When Recent was the saved selection, the viewer is created later, by the first
            // OnPlaceModeClick.
            if (!this.Data.IsRecentFolderSelected)
                this.InitializeViewer();

            // Tags carry the enum value each toggle stands for; OnAppPlatformChecked and
            // OnAppThemeChecked read them.
            buttonPlatformWpf.Tag = Stimulsoft.Base.Design.StiPlatformType.WPF;
            buttonPlatformWinForms.Tag = Stimulsoft.Base.Design.StiPlatformType.WinForms;
            buttonPlatformJs.Tag = Stimulsoft.Base.Design.StiPlatformType.JavaScript;
            buttonPlatformFlex.Tag = Stimulsoft.Base.Design.StiPlatformType.Flex;

            buttonThemeBlue.Tag = StiOffice2013ThemeStyle.Blue;
            buttonThemeCarmine.Tag = StiOffice2013ThemeStyle.Carmin;
            buttonThemeGreen.Tag = StiOffice2013ThemeStyle.Green;
            buttonThemeOrange.Tag = StiOffice2013ThemeStyle.Orange;
            buttonThemePurple.Tag = StiOffice2013ThemeStyle.Purple;
            buttonThemeTeal.Tag = StiOffice2013ThemeStyle.Teal;
            buttonThemeViolet.Tag = StiOffice2013ThemeStyle.Violet;

            panelAppOptions.CloseClick += OnAppOptionsCloseClick;
            buttonShowAppOptions.Checked += OnAppShowOptionsChecked;
            buttonShowAppOptions.Unchecked += OnAppShowOptionsUnchecked;

            buttonPlatformWpf.Checked += OnAppPlatformChecked;
            buttonPlatformWinForms.Checked += OnAppPlatformChecked;
            buttonPlatformJs.Checked += OnAppPlatformChecked;
            buttonPlatformFlex.Checked += OnAppPlatformChecked;

            buttonThemeBlue.Checked += OnAppThemeChecked;
            buttonThemeCarmine.Checked += OnAppThemeChecked;
            buttonThemeGreen.Checked += OnAppThemeChecked;
            buttonThemeOrange.Checked += OnAppThemeChecked;
            buttonThemePurple.Checked += OnAppThemeChecked;
            buttonThemeTeal.Checked += OnAppThemeChecked;
            buttonThemeViolet.Checked += OnAppThemeChecked;

            // Platform buttons for designers that are not available are collapsed.
            var isWpfAvailable = StiDesignerAppStatus.IsAvailable(Stimulsoft.Base.Design.StiPlatformType.WPF, false);
            var isWinFormsAvailable = StiDesignerAppStatus.IsAvailable(Stimulsoft.Base.Design.StiPlatformType.WinForms, false);
            var isJsAvailable = StiDesignerAppStatus.IsAvailable(Stimulsoft.Base.Design.StiPlatformType.JavaScript, false);
            var isFlexAvailable = StiDesignerAppStatus.IsAvailable(Stimulsoft.Base.Design.StiPlatformType.Flex, false);

            buttonPlatformWpf.Visibility = isWpfAvailable ? Visibility.Visible : Visibility.Collapsed;
            buttonPlatformWinForms.Visibility = isWinFormsAvailable ? Visibility.Visible : Visibility.Collapsed;
            buttonPlatformJs.Visibility = isJsAvailable ? Visibility.Visible : Visibility.Collapsed;
            buttonPlatformFlex.Visibility = isFlexAvailable ? Visibility.Visible : Visibility.Collapsed;

            // Computed here because ActualHeight is known once the window is loaded; at 800 px the
            // first 7 tiles fade in.
            this.animCount = (int)(this.ActualHeight / 160) + 1;
            this.InitMenu();

            var showTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.5) };
            showTimer.Tick += (c, d) =>
            {
                showTimer.Stop();

                if (this.listBoxGroupReports.Visibility == Visibility.Visible && this.listBoxGroupReports.Opacity == 1)
                {
                    if (!itemRecent.IsChecked)
                    {
                        // Looks at items 0 and 1 only. Item 0 is normally a folder header, so the
                        // first file row is usually item 1.
                        for (int i = 0; i < 2; i++)
                        {
                            if (i < this.listBoxGroupReports.Items.Count)
                            {
                                var item = this.listBoxGroupReports.Items[i] as DemoReportsListBoxItem1;
                                if (item != null && item.Tag is FileInfo)
                                {
                                    this.listBoxGroupReports.SelectedItem = item;
                                    var fi = (FileInfo)item.Tag;
                                    this.PreviewReport(fi.FullName);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In thumbnail mode item 0 is selected and previewed if its tag holds a
                    // thumbnail.
                    if (this.listBoxReports.Items.Count > 0)
                    {
                        var item = this.listBoxReports.Items[0] as DemoReportsListBoxItem;
                        this.listBoxReports.SelectedItem = item;
                        if (item != null && item.Tag is StiThumbnailReport)
                        {
                            var thumbnail = (StiThumbnailReport)item.Tag;
                            this.PreviewReport(thumbnail.Path);
                        }
                    }
                }
            };
            showTimer.Start();

            progress.IsActive = false;
        }
        /// <summary>
        /// Detaches the license handler and saves window placement and places, so the next start
        /// restores the same selection.
        /// </summary>
        private void ThisClosed(object sender, EventArgs e)
        {
            StiLicense.LicenseChanged -= this.OnLicenseChanged;
            StiWindowHelper.SaveStateWindow(this, new System.Drawing.Size(1024, 768), true);
            StiPlacesHelper.SaveDesignerSettings(this.Data);
        }
        /// <summary>
        /// F5 reloads the visible list and marks the key handled; Escape is passed to InvokeEscape,
        /// which handles it only on the New report page.
        /// </summary>
        private async void ThisKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F5)
            {
                e.Handled = true;
                await this.RefreshViewFilesAsync();
            }
            else if (e.Key == Key.Escape)
            {
                this.InvokeEscape(e);
            }
        }
        /// <summary>
        /// Leaves the new-report page for the preview, as the Escape key does; the page's Back
        /// button calls it with no key event. Nothing happens while the recent list is shown.
        /// </summary>
        internal void InvokeEscape(KeyEventArgs e)
        {
            if (presenterDesign.Visibility == Visibility.Visible && !this.itemRecent.IsChecked)
            {
                if (e != null) e.Handled = true;
                this.presenterPreview.Visibility = Visibility.Visible;
                this.presenterDesign.Visibility = Visibility.Collapsed;
                this.buttonNewReport.Visibility = Visibility.Visible;
                this.buttonEditReport.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Saves the chosen platform at once, so the next designer launch and the next start both
        /// use it.
        /// </summary>
        private void OnAppPlatformChecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var item = (DemoPlatformButton)sender;
            this.currentPlatformType = (Stimulsoft.Base.Design.StiPlatformType)item.Tag;

            StiSettings.Load();
            StiSettings.Set("StimulsoftDesignerApp", "CurrentPlatformType", this.currentPlatformType.ToString());
            StiSettings.Save();
        }

        /// <summary>
        /// Applies the chosen colour style, then reloads the theme. It looks for the dictionary
        /// tagged "Office2013Theme" in the application resources first, then in the window returned
        /// by StiWindowHelper.FindWindow. If neither holds one, only the theme info is changed.
        /// </summary>
        private void OnAppThemeChecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            var style = (StiOffice2013ThemeStyle)((DemoThemeButton)sender).Tag;

            StiThemesHelper.SetOffice2013ThemeInfo(StiThemesHelper.CurrentOffice2013Theme, style);

            var themeDic = Application.Current.Resources.MergedDictionaries.FirstOrDefault(rd => rd is StiThemesHelper.StiResourceDictionary && ((StiThemesHelper.StiResourceDictionary)rd).Tag == "Office2013Theme");
            if (themeDic != null)
            {
                Application.Current.Resources.MergedDictionaries.Remove(themeDic);
                StiThemesHelper.SkipLoadingThemeForControls = false;
                StiThemesHelper.LoadTheme(Application.Current);

                // Clearing also drops the Theme.xaml merged in the constructor; a fresh copy is
                // merged so its resources are read again. The three toggle buttons get their
                // styles from that copy directly.
                this.Resources.MergedDictionaries.Clear();

                var resDic = new ResourceDictionary { Source = new Uri("pack://application:,,,/Viewer;component/Theme/Theme.xaml") };
                this.Resources.MergedDictionaries.Add(resDic);

                this.buttonShowMore.Style = (Style)resDic["showMoreToggleButtonStyle"];
                this.buttonShowLess.Style = (Style)resDic["showMoreToggleButtonStyle"];
                this.hamburgerButton.Style = (Style)resDic["hamburgerToggleButtonStyle"];
            }
            else
            {
                var wnd = StiWindowHelper.FindWindow(this);
                if (wnd != null)
                {
                    themeDic = wnd.Resources.MergedDictionaries.FirstOrDefault(rd => rd is StiThemesHelper.StiResourceDictionary && ((StiThemesHelper.StiResourceDictionary)rd).Tag == "Office2013Theme");
                    if (themeDic != null)
                    {
                        wnd.Resources.MergedDictionaries.Remove(themeDic);
                        StiThemesHelper.SkipLoadingThemeForControls = false;
                        StiThemesHelper.LoadTheme(wnd);

                        this.Resources.MergedDictionaries.Clear();

                        var resDic = new ResourceDictionary { Source = new Uri("pack://application:,,,/Viewer;component/Theme/Theme.xaml") };
                        this.Resources.MergedDictionaries.Add(resDic);

                        this.buttonShowMore.Style = (Style)resDic["showMoreToggleButtonStyle"];
                        this.buttonShowLess.Style = (Style)resDic["showMoreToggleButtonStyle"];
                        this.hamburgerButton.Style = (Style)resDic["hamburgerToggleButtonStyle"];
                    }
                }
            }
        }

        /// <summary>
        /// Slides the panel into view over 600 ms, restarts the one-minute auto-hide and saves that
        /// the panel should be shown.
        /// </summary>
        private void OnAppShowOptionsChecked(object sender, RoutedEventArgs e)
        {
            buttonShowAppOptions.Visibility = Visibility.Collapsed;

            var animation = new DoubleAnimation
            {
                To = 0,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut },
                BeginTime = TimeSpan.Zero,
                Duration = TimeSpan.FromMilliseconds(600)
            };
            Storyboard.SetTarget(animation, panelAppOptions);
            Storyboard.SetTargetProperty(animation, new PropertyPath("(RenderTransform).(Y)"));

            var story = new Storyboard { Children = { animation } };
            story.Begin();

            timerAppOptions.Start();

            SaveAppOptionsVisibility(true);
        }
        /// <summary>
        /// Slides the panel down to Y = 150 over 400 ms, and shows the reopen button only when the
        /// animation completes. Unchecking saves nothing, so the timer's auto-hide leaves
        /// ShowAppOptions as stored; only the close button writes false.
        /// </summary>
        private void OnAppShowOptionsUnchecked(object sender, RoutedEventArgs e)
        {
            var animation = new DoubleAnimation
            {
                To = 150,
                EasingFunction = new QuinticEase { EasingMode = EasingMode.EaseOut },
                BeginTime = TimeSpan.Zero,
                Duration = TimeSpan.FromMilliseconds(400)
            };
            Storyboard.SetTarget(animation, panelAppOptions);
            Storyboard.SetTargetProperty(animation, new PropertyPath("(RenderTransform).(Y)"));
            var story = new Storyboard();
            story.Completed += (c, d) => buttonShowAppOptions.Visibility = Visibility.Visible;
            story.Children.Add(animation);
            story.Begin();
        }
        private void OnAppOptionsCloseClick(object sender, EventArgs e)
        {            
            buttonShowAppOptions.IsChecked = false;
            SaveAppOptionsVisibility(false);
        }
        /// <summary>
        /// Single-shot: stopping first means a later Start gives another full minute.
        /// </summary>
        private void OnAppTimerOptionsTick(object sender, EventArgs e)
        {
            timerAppOptions.Stop();

            buttonShowAppOptions.IsChecked = false;            
        }
        /// <summary>
        /// Redraws the viewer after a license change. Null checks cover the time before any preview
        /// exists, and any error is ignored.
        /// </summary>
        private void OnLicenseChanged(object sender, EventArgs e)
        {
            try
            {
                this.viewerElement?.viewerControl?.Refresh();
            }
            catch
            { }
        }
        /// <summary>
        /// Shows a place: it records it as the current folder, switches the right side to the
        /// preview, lays out the list for viewMode and checks only this item. It reloads the list
        /// only when the place differs from CurrentInfo.
        /// </summary>
        private async void OnPlaceModeClick(object sender, RoutedEventArgs e)
        {
            // Creates the viewer when startup restored Recent mode and skipped it.
            InitializeViewer();

            var item = (DemoMenuItem1_40)sender;
            var info = (StiCategoryInfo)item.Tag;
            this.Data.CurrentFolder = info.Path;

            item.IsChecked = true;
            presenterPreview.Visibility = Visibility.Visible;
            presenterDesign.Visibility = Visibility.Collapsed;
            buttonNewReport.Visibility = Visibility.Visible;
            buttonEditReport.Visibility = Visibility.Visible;
            buttonFavoriteCategory.Visibility = Visibility.Visible;
            panelRecent.Visibility = Visibility.Collapsed;

            // Same widths as SetDetailedListViewModeAsync and SetThumbnailsViewModeAsync, applied
            // without reloading.
            if (viewMode == StiViewMode.DetailedList)
            {
                buttonShowMore.Visibility = Visibility.Collapsed;
                buttonShowLess.Visibility = Visibility.Visible;

                listBoxGroupReports.Visibility = Visibility.Visible;
                listBoxReports.Visibility = Visibility.Collapsed;

                var animation = new DoubleAnimation { To = 400, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
                Storyboard.SetTarget(animation, panelReports);
                Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

                var animation2 = new DoubleAnimation { To = 400, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
                Storyboard.SetTarget(animation2, menuCategories);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(FrameworkElement.WidthProperty));

                var story = new Storyboard { Children = { animation, animation2 } };
                story.Begin();
            }
            else
            {
                buttonShowMore.Visibility = Visibility.Visible;
                buttonShowLess.Visibility = Visibility.Collapsed;

                listBoxGroupReports.Visibility = Visibility.Collapsed;
                listBoxReports.Visibility = Visibility.Visible;

                var animation = new DoubleAnimation { To = 180, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
                Storyboard.SetTarget(animation, panelReports);
                Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

                var animation2 = new DoubleAnimation { To = 180, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
                Storyboard.SetTarget(animation2, menuCategories);
                Storyboard.SetTargetProperty(animation2, new PropertyPath(FrameworkElement.WidthProperty));

                var story = new Storyboard { Children = { animation, animation2 } };
                story.Begin();
            }

            this.UpdateCategoryIcon(ref this.imageCategory, "Folder", info);
            this.labelCategory.Text = info.Name;
            // Items are checkable one by one, so Recent and the other places are unchecked here.
            this.itemRecent.IsChecked = false;

            foreach (var otherItem in folderItems)
            {
                if (otherItem != item)
                    otherItem.IsChecked = false;
            }

            // Clicking the current place again stops here with the list unchanged.
            if (CurrentInfo == info)
                return;

            CurrentInfo = info;
            listBoxReports.Items.Clear();
            listBoxGroupReports.Items.Clear();

            if (viewMode == StiViewMode.Thumbnails)
                await LoadDefaultReportsAsync();
            else
                await LoadCategoryReportsAsync();

            // Saves the places unless SetPlaceMode's lock is still set when this line runs.
            if (!this.lockPlaceModeRefresh)
            {
                StiPlacesHelper.SaveDesignerSettings(this.Data);
            }
        }
        /// <summary>
        /// Switches to Recent mode: it marks Recent in Data, unchecks every place, shows the recent
        /// list and the recent element on the right, and widens the panel to 400 px. sender and e
        /// may both be null, as in OnPlaceContextMenuRemoveClick.
        /// </summary>
        private void OnRecentModeClick(object sender, RoutedEventArgs e)
        {
            if (e != null)
                e.Handled = true;
            
            this.Data.SwitchCurrentFolderToRecent();

            foreach (var otherItem in folderItems)
            {
                otherItem.IsChecked = false;
            }

            this.itemRecent.IsChecked = true;

            this.UpdateCategoryIcon_Recent(ref this.imageCategory);
            presenterPreview.Visibility = Visibility.Collapsed;
            presenterDesign.Visibility = Visibility.Visible;
            buttonNewReport.Visibility = Visibility.Collapsed;
            buttonEditReport.Visibility = Visibility.Collapsed;
            buttonFavoriteCategory.Visibility = Visibility.Collapsed;

            // presenterDesign keeps whatever element it already holds; OnNewReportClick puts the
            // same shared instance there.
            if (presenterDesign.Content == null)
            {
                if (recentListElement == null)
                    recentListElement = new StiRecentListElement(this);

                presenterDesign.Content = recentListElement;
            }

            buttonShowMore.Visibility = Visibility.Collapsed;
            buttonShowLess.Visibility = Visibility.Collapsed;

            listBoxGroupReports.Visibility = Visibility.Collapsed;
            listBoxReports.Visibility = Visibility.Collapsed;
            panelRecent.Visibility = Visibility.Visible;

            var animation = new DoubleAnimation { To = 400, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
            Storyboard.SetTarget(animation, panelReports);
            Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

            var animation2 = new DoubleAnimation { To = 400, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(150) };
            Storyboard.SetTarget(animation2, menuCategories);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(FrameworkElement.WidthProperty));

            var story = new Storyboard { Children = { animation, animation2 } };
            story.Begin();

            // The slots are read only on the first visit, or after RefreshRecentList clears the
            // flag.
            if (!isRecentInit)
            {
                this.isRecentInit = true;

                LoadRecent();
            }

            // Saves on every call, so Recent mode is restored on the next start.
            StiPlacesHelper.SaveDesignerSettings(this.Data);
        }
        private void OnReportsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                ProcessShowReportsSelection(false);
            }
        }
        private void OnReportsMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.lockListBoxReports) return;

            if (e != null)
                e.Handled = true;

            ProcessShowReportsSelection(false);
        }
        /// <summary>
        /// Records the selected report's path when its file exists. Neither selection handler sets
        /// CurrentReportPath back to null, so after the first such selection Edit stays enabled.
        /// </summary>
        private void OnReportsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = this.listBoxReports.SelectedItem as DemoReportsListBoxItem;
            if (item != null)
            {
                var thumbnail = item.Tag as StiThumbnailReport;
                if (thumbnail == null || File.Exists(thumbnail.Path))
                    this.CurrentReportPath = thumbnail.Path;
            }

            if (this.CurrentReportPath != null)
            {
                buttonEditReport.IsEnabled = true;
                return;
            }

            // Reached only while CurrentReportPath is null: Edit is enabled when the live list has
            // a file selected.
            if (listBoxGroupReports.Visibility == Visibility.Visible && listBoxGroupReports.Opacity == 1)
            {
                buttonEditReport.IsEnabled = listBoxGroupReports.SelectedItem is DemoReportsListBoxItem1;
            }
            else
            {
                buttonEditReport.IsEnabled = listBoxReports.SelectedItem is DemoReportsListBoxItem && ((DemoReportsListBoxItem)listBoxReports.SelectedItem).Tag is StiThumbnailReport;
            }
        }
        /// <summary>
        /// Enables the Edit entry only when the live list has a file row or thumbnail selected.
        /// This is the same visibility and opacity test EditReportInReportsList uses.
        /// </summary>
        private void OnReportsContextMenuOpened(object sender, RoutedEventArgs e)
        {
            bool isEditReportEnabled = false;
            if (listBoxGroupReports.Visibility == Visibility.Visible && listBoxGroupReports.Opacity == 1)
            {
                var fileItem = listBoxGroupReports.SelectedItem as DemoReportsListBoxItem1;
                if (fileItem != null && fileItem.Tag is FileInfo)
                    isEditReportEnabled = true;
            }
            else
            {
                var thumbnailItem = listBoxReports.SelectedItem as DemoReportsListBoxItem;
                if (thumbnailItem != null && thumbnailItem.Tag is StiThumbnailReport)
                    isEditReportEnabled = true;
            }
            ciEditReport.IsEnabled = isEditReportEnabled;
        }
        /// <summary>
        /// Ignored during the one-second block. Exceptions from launching the designer are shown in
        /// a dialog instead of escaping the handler.
        /// </summary>
        private void OnReportsContextMenuEditReportClick(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;

                if (this.IsRunBlocked)
                    return;

                this.BlockRunning();

                this.EditReportInReportsList();
            }
            catch (Exception ex)
            {
                StiWpfExceptionProvider.Show(ex);
            }
        }
        private void OnGroupReportsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                ProcessShowGroupReportsSelection(false);
            }
        }
        private void OnGroupReportsMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.lockListBoxGroupReports) return;

            if (e != null)
                e.Handled = true;

            ProcessShowGroupReportsSelection(false);
        }
        /// <summary>
        /// Grouped-list counterpart of OnReportsSelectionChanged, with the same rule for enabling
        /// Edit.
        /// </summary>
        private void OnGroupReportsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = listBoxGroupReports.SelectedItem as DemoReportsListBoxItem1;
            if (item != null)
            {
                var fi = (FileInfo)item.Tag;
                if (fi.Exists)
                    this.CurrentReportPath = fi.FullName;
            }

            if (this.CurrentReportPath != null)
            {
                buttonEditReport.IsEnabled = true;
                return;
            }

            if (listBoxGroupReports.Visibility == Visibility.Visible && listBoxGroupReports.Opacity == 1)
            {
                buttonEditReport.IsEnabled = listBoxGroupReports.SelectedItem is DemoReportsListBoxItem1;
            }
            else
            {
                buttonEditReport.IsEnabled = listBoxReports.SelectedItem is DemoReportsListBoxItem && ((DemoReportsListBoxItem)listBoxReports.SelectedItem).Tag is StiThumbnailReport;
            }
        }
        private void OnLinkStimulsoftDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            System.Diagnostics.Process.Start("http://www.reportvendor.example");
        }
        /// <summary>
        /// Expands the sidebar. It restores the context menu and buttons, widens the panel to 180
        /// px when the thumbnails are visible and to 400 px otherwise, and fades the contents back
        /// to full opacity after 50 ms. When the storyboard completes, the toggle returns to one
        /// grid row with a bottom border.
        /// </summary>
        private void OnHamburgerUnchecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.panelReports.ContextMenu = this.contextMenuReports;
            this.buttonFavoriteCategory.Visibility = Visibility.Visible;
            this.buttonShowLess.IsEnabled = this.buttonShowMore.IsEnabled = true;

            var start = listBoxReports.Visibility == Visibility.Visible ? 180d : 400d;
            var animation = new DoubleAnimation { To = start, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(200) };
            Storyboard.SetTarget(animation, panelReports);
            Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

            var animation2 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.FromMilliseconds(50), Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation2, panelLinkStimulsoft);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(UIElement.OpacityProperty));

            var animation3 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.FromMilliseconds(50), Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation3, listBoxReports);
            Storyboard.SetTargetProperty(animation3, new PropertyPath(UIElement.OpacityProperty));

            var animation4 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.FromMilliseconds(50), Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation4, listBoxGroupReports);
            Storyboard.SetTargetProperty(animation4, new PropertyPath(UIElement.OpacityProperty));

            var animation5 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.FromMilliseconds(50), Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation5, panelRecent);
            Storyboard.SetTargetProperty(animation5, new PropertyPath(UIElement.OpacityProperty));

            var animation6 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(50) };
            Storyboard.SetTarget(animation6, buttonShowMore);
            Storyboard.SetTargetProperty(animation6, new PropertyPath(UIElement.OpacityProperty));

            var animation7 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(50) };
            Storyboard.SetTarget(animation7, buttonShowLess);
            Storyboard.SetTargetProperty(animation7, new PropertyPath(UIElement.OpacityProperty));

            var animation8 = new DoubleAnimation { To = 1, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(50) };
            Storyboard.SetTarget(animation8, menuCategories);
            Storyboard.SetTargetProperty(animation8, new PropertyPath(UIElement.OpacityProperty));

            var story = new Storyboard
            {
                Children = { animation, animation2, animation3, animation4, animation5, animation6, animation7, animation8 }
            };
            story.Completed += (c, d) =>
            {
                this.hamburgerButton.SetValue(Grid.RowSpanProperty, 1);
                this.hamburgerButton.BorderThickness = new Thickness(0, 0, 0, 1);
            };
            story.Begin();
        }
        /// <summary>
        /// Collapses the sidebar to 44 px and fades its contents to 0. That opacity is what the
        /// edit and selection code tests to ignore the grouped list. When the animation completes,
        /// the toggle spans three grid rows without a border.
        /// </summary>
        private void OnHamburgerChecked(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.panelReports.ContextMenu = null;
            this.buttonFavoriteCategory.Visibility = Visibility.Collapsed;
            this.buttonShowLess.IsEnabled = this.buttonShowMore.IsEnabled = false;

            var animation = new DoubleAnimation { To = 44, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(200) };
            Storyboard.SetTarget(animation, panelReports);
            Storyboard.SetTargetProperty(animation, new PropertyPath(FrameworkElement.WidthProperty));

            var animation2 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation2, panelLinkStimulsoft);
            Storyboard.SetTargetProperty(animation2, new PropertyPath(UIElement.OpacityProperty));

            var animation3 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation3, listBoxReports);
            Storyboard.SetTargetProperty(animation3, new PropertyPath(UIElement.OpacityProperty));

            var animation4 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation4, listBoxGroupReports);
            Storyboard.SetTargetProperty(animation4, new PropertyPath(UIElement.OpacityProperty));

            var animation5 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(40) };
            Storyboard.SetTarget(animation5, panelRecent);
            Storyboard.SetTargetProperty(animation5, new PropertyPath(UIElement.OpacityProperty));

            var animation6 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(80) };
            Storyboard.SetTarget(animation6, buttonShowMore);
            Storyboard.SetTargetProperty(animation6, new PropertyPath(UIElement.OpacityProperty));

            var animation7 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(80) };
            Storyboard.SetTarget(animation7, buttonShowLess);
            Storyboard.SetTargetProperty(animation7, new PropertyPath(UIElement.OpacityProperty));

            var animation8 = new DoubleAnimation { To = 0, BeginTime = TimeSpan.Zero, Duration = TimeSpan.FromMilliseconds(80) };
            Storyboard.SetTarget(animation8, menuCategories);
            Storyboard.SetTargetProperty(animation8, new PropertyPath(UIElement.OpacityProperty));

            var story = new Storyboard
            {
                Children = { animation, animation2, animation3, animation4, animation5, animation6, animation7, animation8 }
            };
            story.Completed += (c, d) =>
            {
                this.hamburgerButton.SetValue(Grid.RowSpanProperty, 3);
                this.hamburgerButton.BorderThickness = new Thickness(0);
            };
            story.Begin();
        }
        private async void OnShowMoreClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            await this.SetDetailedListViewModeAsync();
            this.SaveViewMode();
        }
        private async void OnShowLessClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            await this.SetThumbnailsViewModeAsync();
            this.SaveViewMode();
        }
        /// <summary>
        /// Makes the pinned header the favorite folder and unpins the first other pinned header.
        /// lockIsPin makes any IsPinChanged raised by that change return at once. Unpinning clears
        /// FavoriteFolder, after which LoadDefaultReportsAsync falls back to the root or the first
        /// subfolder.
        /// </summary>
        private void OnCategoryIsPinChanged(object sender, EventArgs e)
        {
            if (lockIsPin)
                return;

            var item = (DemoReportsListBoxItem2)sender;
            if (item.IsPin)
            {
                lockIsPin = true;
                if (item.Tag as string == "_root_")
                {
                    CurrentInfo.FavoriteFolder = "_root_";
                }
                else
                {
                    CurrentInfo.FavoriteFolder = (string)item.Tag;
                }

                foreach (var resItem in listBoxGroupReports.Items)
                {
                    var i = resItem as DemoReportsListBoxItem2;
                    if (i != null && resItem != item)
                    {
                        if (i.IsPin)
                        {
                            i.IsPin = false;
                            break;
                        }
                    }
                }

                lockIsPin = false;
            }
            else
            {
                CurrentInfo.FavoriteFolder = string.Empty;
            }

            // Clears the thumbnails without reloading them. They are rebuilt from the new favorite
            // on the next thumbnail load, such as a mode switch, F5 or a place change.
            this.listBoxReports.Items.Clear();
            StiPlacesHelper.SaveDesignerSettings(this.Data);
        }
        /// <summary>
        /// Adds a place from the dialog, guessing its favorite folder with FindDefaultFolder. It
        /// sorts the categories, inserts the menu item at the matching position and selects it.
        /// </summary>
        private void OnAddPlaceClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var wnd = new StiNewFolderWindow(this) { Owner = this };
            if (wnd.ShowDialog() == true)
            {
                var info = new StiCategoryInfo
                {
                    Name = wnd.FolderName,
                    Path = wnd.FolderPath,
                    FavoriteFolder = this.FindDefaultFolder(wnd.FolderPath)
                };
                
                this.Data.Categories.Add(info);
                this.Data.Sort();

                // The menu index skips Recent and its separator: a place that sorts to position 1
                // goes to menu index 3, after the first place at index 2.
                var index = Data.Categories.IndexOf(info) + this.demoFolderCount + 2;

                var label = new TextBlock { Text = info.Name };
                var item = new DemoMenuItem1_40
                {
                    IsCheckable = true,
                    Header = this.CreateFolderItemContent(ref label, "Folder", info),
                    Tag = info
                };

                this.InitPlacesContextMenu(item);
                StiPlacesHelper.SaveDesignerSettings(this.Data);

                separatorRecent.Visibility = Visibility.Visible;
                folderItems.Add(item);

                item.Click += this.OnPlaceModeClick;
                this.menuCategories.Items.Insert(index, item);

                // Called directly rather than through SetPlaceMode, so the selection is saved as
                // well.
                this.OnPlaceModeClick(item, null);
            }
        }
        /// <summary>
        /// Picks the edit target in order: LastViewedPath, then CurrentReportPath, then the live
        /// list's selection. A path ending in ".sbi" opens the SBI designer and any other path the
        /// MRT designer; for example "Sales.sbi" opens SBI.
        /// </summary>
        private void OnEditReportClick(object sender, RoutedEventArgs e)
        {
            try
            {
                e.Handled = true;

                if (this.IsRunBlocked)
                    return;

                this.BlockRunning();

                if (this.LastViewedPath != null)
                {
                    var type = this.LastViewedPath.EndsWith(".sbi") ? StiDesignerType.SBI : StiDesignerType.MRT;
                    this.RunDesigner(this.LastViewedPath, StiDesignerRunMode.Edit, type);
                }
                else if (this.CurrentReportPath != null)
                {
                    var type = this.CurrentReportPath.EndsWith(".sbi") ? StiDesignerType.SBI : StiDesignerType.MRT;
                    this.RunDesigner(this.CurrentReportPath, StiDesignerRunMode.Edit, type);
                }
                else
                {
                    this.EditReportInReportsList();
                }
            }
            catch (Exception ex)
            {
                StiWpfExceptionProvider.Show(ex);
            }
        }
        /// <summary>
        /// Shows the New report page on the right and hides New and Edit; InvokeEscape reverses
        /// this.
        /// </summary>
        private void OnNewReportClick(object sender, RoutedEventArgs e)
        {
            if (recentListElement == null)
                recentListElement = new StiRecentListElement(this);

            presenterPreview.Visibility = Visibility.Collapsed;
            presenterDesign.Visibility = Visibility.Visible;
            buttonNewReport.Visibility = Visibility.Collapsed;
            buttonEditReport.Visibility = Visibility.Collapsed;

            presenterDesign.Content = recentListElement;
        }
        private void OnFavoriteCategorySubmenuOpened(object sender, RoutedEventArgs e)
        {
            this.BuildReportCategoryList(this.buttonFavoriteCategory);
        }
        /// <summary>
        /// Removes a place from the menu, the folder list and Data; the folder on disk is not
        /// touched. CurrentInfo is reset so the next selection reloads. The fallback order is the
        /// first remaining place, then menu index 2 when demoFolderCount is above 0, then empty
        /// lists and Recent mode.
        /// </summary>
        private void OnPlaceContextMenuRemoveClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            this.menuCategories.IsSubmenuOpen = false;

            var item = (DemoMenuItem1_40)((MenuItem)sender).Tag;
            var info = (StiCategoryInfo)item.Tag;

            folderItems.Remove(item);
            this.menuCategories.Items.Remove(item);
            this.Data.Categories.Remove(info);

            if (this.folderItems.Count > 0)
            {
                this.CurrentInfo = null;
                this.SetPlaceMode(this.folderItems[0]);
            }
            else if (this.demoFolderCount > 0)
            {
                this.CurrentInfo = null;
                this.SetPlaceMode(this.menuCategories.Items[2]);
            }
            else
            {
                this.listBoxGroupReports.Items.Clear();
                this.listBoxReports.Items.Clear();
                this.OnRecentModeClick(null, null);
            }

            if (this.demoFolderCount == 0 && this.folderItems.Count == 0)
                separatorRecent.Visibility = Visibility.Collapsed;

            StiPlacesHelper.SaveDesignerSettings(this.Data);
        }
        /// <summary>
        /// Updates a place's name and path from the dialog and rebuilds its header. Data.Sort
        /// reorders the categories, while the menu item keeps its position until the menu is
        /// rebuilt. The edited place is then selected and reloaded, even if another place was
        /// active.
        /// </summary>
        private void OnPlaceContextMenuEditClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var item = (DemoMenuItem1_40)((MenuItem)sender).Tag;
            var info = (StiCategoryInfo)item.Tag;
            var wnd = new StiNewFolderWindow(this, info) { Owner = this };
            if (wnd.ShowDialog() == true)
            {
                info.Name = wnd.FolderName;
                info.Path = wnd.FolderPath;

                this.Data.Sort();

                var label = new TextBlock { Text = info.Name };
                item.Header = this.CreateFolderItemContent(ref label, "Folder", info);

                if (item.IsChecked)
                    this.UpdateCategoryIcon(ref this.imageCategory, "Folder", info);

                this.CurrentInfo = null;
                this.SetPlaceMode(item);

                StiPlacesHelper.SaveDesignerSettings(this.Data);
            }
        }
        /// <summary>
        /// Open and Remove work on the selected row, so they are enabled only when a file row is
        /// selected.
        /// </summary>
        private void OnRecentReportsContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var isValid = listBoxRecentReports.SelectedItem is DemoReportsListBoxItem1;
            this.miRecentOpen.IsEnabled = isValid;
            this.miRecentRemove.IsEnabled = isValid;
        }
        /// <summary>
        /// Handles the preview mouse-down so that one click on a recent row launches the designer;
        /// marking it handled also stops the list from processing the click. The row is found by
        /// walking up the visual tree from the hit element to its DemoReportsListBoxItem1.
        /// </summary>
        private void OnRecentReportsLeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;

                if (this.IsRunBlocked)
                    return;

                this.BlockRunning();

                var position = Mouse.GetPosition(this.listBoxRecentReports);
                var hitResult = VisualTreeHelper.HitTest(this.listBoxRecentReports, position);
                var hittedControl = hitResult.VisualHit;
                while (hittedControl != null && !(hittedControl is DemoReportsListBoxItem1))
                {
                    hittedControl = VisualTreeHelper.GetParent(hittedControl);
                }

                var container = hittedControl as DemoReportsListBoxItem1;
                if (container != null)
                {
                    var recentFile = (StiRecentFile)container.Tag;
                    this.RunDesigner(recentFile.FileName, StiDesignerRunMode.Recent, StiDesignerType.MRT);
                }
            }
            catch (Exception ex)
            {
                StiWpfExceptionProvider.Show(ex);
            }
        }
        /// <summary>
        /// Opens the selected recent file in the designer's Recent mode, with no one-second block.
        /// </summary>
        private void OnRecentContextMenuOpenClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var item = this.listBoxRecentReports.SelectedItem as DemoReportsListBoxItem1;
            if (item != null)
            {
                var recentFile = (StiRecentFile)item.Tag;
                this.RunDesigner(recentFile.FileName, StiDesignerRunMode.Recent, StiDesignerType.MRT);
            }
        }
        /// <summary>
        /// Clears only the removed file's slot key, so the other slots keep their numbers.
        /// LoadRecent checks all 15 slots and skips the gap.
        /// </summary>
        private void OnRecentContextMenuRemoveClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var item = this.listBoxRecentReports.SelectedItem as DemoReportsListBoxItem1;
            if (item != null)
            {
                var recentFile = (StiRecentFile)item.Tag;
                StiSettings.Load();
                StiSettings.ClearKey("StiDesigner", "RecentFile" + recentFile.Index);
                StiSettings.Save();

                this.RefreshRecentList();
            }
        }
        /// <summary>
        /// Starts the open dialog in the designer's save/load folder: the options value first, then
        /// the saved setting, used only if the directory exists. After a choice it saves the
        /// folder, records the file in the recent list, refreshes that list, which also switches to
        /// Recent mode, and launches the designer in Open mode.
        /// </summary>
        private void OnOpenReportClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var wnd = new OpenFileDialog();

            StiSettings.Load();
            var path = StiOptions.Designer.ReportSaveLoadPath;
            if (string.IsNullOrEmpty(path))
                path = StiSettings.GetStr("StiDesigner", "ReportSaveLoadPath", string.Empty);

            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                wnd.InitialDirectory = path;

            wnd.Filter = StiSLService.GetReportFilters(StiSLActions.Load);
            wnd.Title = StiHint.CreateHint(StiLocalization.Get("MainMenu", "menuFileReportOpen"));
            wnd.RestoreDirectory = true;
            if (wnd.ShowDialog() == true)
            {
                if (!string.IsNullOrEmpty(wnd.FileName))
                {
                    StiSettings.Load();
                    StiSettings.Set("StiDesigner", "ReportSaveLoadPath", Path.GetDirectoryName(wnd.FileName));
                    StiSettings.Save();
                }

                var recentHelper = new StiRecentFileHelper();
                recentHelper.Read();
                recentHelper.Add(wnd.FileName);
                recentHelper.Save();

                this.RefreshRecentList();

                this.RunDesigner(wnd.FileName, StiDesignerRunMode.Open, StiDesignerType.MRT);
            }
        }
        private async void OnSelectLanguageOpened(object sender, RoutedEventArgs e)
        {
            await BuildSelectLanguageMenuItemAsync();            
        }
        /// <summary>
        /// Rebuilds the language submenu each time it opens. It shows Default, checked when no
        /// localization file is set, then one item per localization file whose names contain
        /// neither ".ext" nor "server.". The items are sorted by the first word of their language,
        /// and any failure leaves a partial menu.
        /// </summary>
        private async Task BuildSelectLanguageMenuItemAsync()
        {
            this.biSelectLanguageContent.Children.Clear();
            
            progressLanguage.IsActive = true;

            // The short delay lets the progress ring appear before the directory scan runs.
            await Task.Delay(100);
            try
            {
                var item = new MenuItem { Header = StiLocalization.Get("FormOptions", "Default") };
                item.Click += OnSelectLanguageClick;
                item.IsChecked = StiLocalization.Localization == string.Empty;
                biSelectLanguageContent.Children.Add(item);

                string directory = StiOptions.Localization.GetDirectory();
                var dirInfo = new DirectoryInfo(directory);
                if (dirInfo.Exists)
                {
                    var files = dirInfo.GetFiles().Where(f => !f.Name.Contains(".ext") && !f.Name.Contains("server."));

                    biSelectLanguageContent.Children.Add(new CloudHorizontalDotSeparator());
                    var list = new List<MenuItem>();

                    foreach (var file in files)
                    {
                        string language, description, info;
                        StiLocalization.GetParam(file.FullName, out language, out description, out info, directory);

                        // Files from which GetParam reads no language get no menu item.
                        if (!string.IsNullOrEmpty(language))
                        {
                            // Name holds the first space-separated word of the language and serves
                            // only as the sort key below; Tag holds the file name the click
                            // handler applies.
                            var mi = new MenuItem { Name = language.Split(' ').First(), Header = description, IsChecked = file.Name == StiLocalization.Localization, Tag = file.Name };
                            mi.Click += OnSelectLanguageClick;
                            list.Add(mi);
                        }
                    }

                    foreach (var languageItem in list.OrderBy(x => x.Name))
                    {
                        biSelectLanguageContent.Children.Add(languageItem);
                    }                    
                }
            }
            catch
            {
            }

            progressLanguage.IsActive = false;
        }

        /// <summary>
        /// Applies the clicked language. An item with no Tag, such as Default, clears the
        /// localization file; any other item is checked with GetParam first and ignored if it
        /// yields no language. The choice is saved under "Localization/FileName" and every label is
        /// relocalized.
        /// </summary>
        private async void OnSelectLanguageClick(object sender, RoutedEventArgs e)
        {
            this.biSelectLanguage.IsChecked = false;
            var path = (sender as MenuItem).Tag as string;
            if (string.IsNullOrEmpty(path))
            {
                StiLocalization.Localization = string.Empty;
                StiSettings.Load();
                StiSettings.Set("Localization", "FileName", string.Empty);
                StiSettings.Save();
                this.Localize();
                return;
            }
            string directory = StiOptions.Localization.GetDirectory();
            // Tags already hold bare file names, so this only strips any folder part.
            path = Path.GetFileName(path);
            string language, description, info;
            StiLocalization.GetParam(path, out language, out description, out info, directory);

            if (string.IsNullOrEmpty(language)) return;

            StiLocalization.Localization = path;
            StiSettings.Load();
            StiSettings.Set("Localization", "FileName", path);
            StiSettings.Save();
            this.Localize();
            // Rebuilds the submenu so the check mark moves to the new language.
            await this.BuildSelectLanguageMenuItemAsync();
        }

        #endregion
    }
}
