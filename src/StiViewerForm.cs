/*
 * Hosts a report viewer control in a window whose File, Edit and View menus pass each command on
 * to that control. During construction the form localizes the fixed menu texts and fills the
 * UI-language submenu from XML files in the localization directory. It also adds one Save entry
 * and one Send EMail entry for each enabled export service, grouped by category. The viewer's
 * RefreshControlState event drives viewer_RefreshControlState, which copies the viewer's enabled
 * and checked flags onto the menu items; that handler is also run once by hand so the menus match
 * before any report is loaded. Picking a language saves its file name in the settings and
 * re-localizes the menus, and on Windows Vista or later, when the option is on, the taskbar
 * preview gets Open, Save and Print buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Base;
using Stimulsoft.Base.Localization;
using Stimulsoft.Base.Services;
using Stimulsoft.Controls;
using Stimulsoft.Controls.Win.DotNetBar;
using Stimulsoft.Controls.DesktopIntegration;
using Stimulsoft.Controls.DesktopIntegration.ThumbnailButtons;
using Stimulsoft.Report;
using Stimulsoft.Report.Export;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Win;

#region Viewer
namespace Viewer
{
    public class StiViewerForm : System.Windows.Forms.Form
    {
        #region Fields
        /// <summary>
        /// Stays null until the window receives the taskbar-button-created message in WndProc, and
        /// from then on every message is passed to it.
        /// </summary>
        private ThumbButtonManager thumbButtonManager;

        /// <summary>
        /// Owns dotNetBarManager1 and imageList1, which are created with this container in
        /// InitializeComponent and released through it in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Every menu handler and thumbnail button forwards to this control, and its
        /// RefreshControlState event keeps the menu states in sync with it.
        /// </summary>
        private StiViewerControl viewer;
        private DotNetBarManager dotNetBarManager1;
        private DockSite dockSite4;
        private DockSite dockSite1;
        private DockSite dockSite2;
        private DockSite dockSite3;
        private DockSite dockSite5;
        private DockSite dockSite6;
        private DockSite dockSite7;
        private Bar bar1;
        private ButtonItem miFile;
        private ButtonItem miOpen;
        /// <summary>
        /// Starts with only miSaveDocumentFile; BuildExportMenu appends the export buttons and the
        /// Data and Image submenus after it.
        /// </summary>
        private ButtonItem miSave;
        private ButtonItem miPrint;
        /// <summary>
        /// Its subitems are cleared and rebuilt by BuildSelectLanguageMenuItem, and
        /// UpdateLocalization unchecks all of them.
        /// </summary>
        private ButtonItem miSelectUILanguage;
        private ButtonItem miExit;
        private DockSite dockSite8;
        private ButtonItem buttonItem3;
        private ButtonItem buttonItem5;
        private ButtonItem buttonItem2;
        private ButtonItem buttonItem4;
        private ButtonItem buttonItem6;
        private ButtonItem miSaveCSV;
        private ButtonItem miSaveDBF;
        private ButtonItem miSaveXML;
        private ButtonItem miSaveDIF;
        private ButtonItem miSaveSYLK;
        private ButtonItem buttonItem8;
        private ButtonItem buttonItem9;
        private ButtonItem buttonItem10;
        /// <summary>
        /// Filled by BuildExportMenu in the same layout as miSave, but its buttons call the export
        /// services in email mode.
        /// </summary>
        private ButtonItem miSendEMail;
        private ButtonItem miEdit;
        private ButtonItem buttonItem11;
        private ButtonItem miPageAdd;
        private ButtonItem miPageDelete;
        private ButtonItem miPageEdit;
        private ButtonItem miPageSize;
        private ButtonItem miToolFind;
        private ButtonItem miToolEditor;
        private ButtonItem miView;
        private ButtonItem miBookmarks;
        private ButtonItem miThumbnails;
        private ButtonItem miFullScreen;
        private ButtonItem miZoomPageWidth;
        private ButtonItem miZoomTwoPages;
        private ButtonItem buttonItem13;
        private ButtonItem miZoom200;
        private ButtonItem miZoom150;
        private ButtonItem miZoom100;
        private ButtonItem miZoom75;
        private ButtonItem miZoom50;
        private ButtonItem miZoomOnePage;
        private ButtonItem miZoom25;
        private ButtonItem miZoom10;
        private ButtonItem miZoom;
        private ButtonItem miGoToPage;
        private ButtonItem miViewModeSinglePage;
        private ButtonItem miViewModeContinuesPages;
        private ButtonItem miViewModeMultiplePages;
        private ButtonItem miDotMatrixMode;
        /// <summary>
        /// The ImageIndex values set on menu items in InitializeComponent are positions in this
        /// list, so reordering its images changes which icon each item shows.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private ButtonItem miSaveDocumentFile;
        private ButtonItem miSendEMailDocumentFile;
        #endregion

        #region Methods
        /// <summary>
        /// Chains to the main constructor with null, so the form opens with no report loaded.
        /// </summary>
        public StiViewerForm()
            : this(null)
        {
        }

        public StiViewerForm(StiReport report)
        {
            InitializeComponent();

            // Localize runs after InitializeComponent because the designer code sets English
            // placeholder texts that it then replaces.
            Localize();
            BuildSelectLanguageMenuItem();
            BuildExportMenu();
            
            // The handler is attached and then called once, so menu items start enabled or
            // disabled to match the empty viewer instead of the designer defaults.
            this.viewer.RefreshControlState += new EventHandler(this.viewer_RefreshControlState);
            this.viewer_RefreshControlState(null, EventArgs.Empty);

            StiGuiHelper.ApplyStyle(this, StiOptions.Windows.GlobalGuiStyle);

            // The report is assigned only after the handler is attached, so any
            // RefreshControlState that the viewer raises on assignment updates the menus.
            if (report != null)
            {
                this.viewer.Report = report;
            }
        }

        /// <summary>
        /// Rebuilds the language submenu from scratch: a Default entry first, then one entry per
        /// usable localization XML file, with the first file entry starting a new group. Any
        /// exception leaves the submenu with whatever entries were added before it.
        /// </summary>
        private void BuildSelectLanguageMenuItem()
        {
            try
            {
                this.miSelectUILanguage.SubItems.Clear();

                // The Default entry has no Tag, so OnSelectLanguageClick passes null to
                // SetLocalization, which resets to the built-in localization.
                ButtonItem item0 = new ButtonItem();
                item0.Text = StiLocalization.Get("FormOptions", "Default");
                item0.Click += new EventHandler(OnSelectLanguageClick);
                // An empty Localization means no file is active, so Default is shown checked.
                item0.Checked = StiLocalization.Localization == string.Empty;
                item0.AutoCheckOnClick = true;
                this.miSelectUILanguage.SubItems.Add(item0);

                DirectoryInfo directoryLocalization = new DirectoryInfo(StiOptions.Localization.GetDirectory());
                if (directoryLocalization.Exists)
                {
                    string language;
                    string description;
                    string code;

                    FileInfo[] fi = directoryLocalization.GetFiles("*.xml");
                    int index = 0;
                    foreach (FileInfo fi0 in fi)
                    {
                        // Files whose names contain ".ext" or "server." are not offered as
                        // languages.
                        if (!fi0.Name.Contains(".ext") && !fi0.Name.Contains("server."))
                        {
                            StiLocalization.GetParam(fi0.FullName, out language, out description, out code);
                            // Files for which GetParam yields no language name are skipped, so
                            // they never appear in the menu.
                            if (language != null && language != "")
                            {
                                ButtonItem item = new ButtonItem();
                                item.Text = description;
                                // StiLocalization.Localization holds a bare file name, so it is
                                // compared with FileInfo.Name rather than the full path.
                                item.Checked = fi0.Name == StiLocalization.Localization;
                                item.AutoCheckOnClick = true;
                                // The Tag carries the bare file name that SetLocalization later
                                // resolves against the localization directory.
                                item.Tag = fi0.Name;

                                // Only the first accepted file gets BeginGroup, which draws a
                                // separator between Default and the language list.
                                if (index == 0) item.BeginGroup = true;
                                item.Click += new System.EventHandler(this.OnSelectLanguageClick);
                                this.miSelectUILanguage.SubItems.Add(item);
                                index++;
                            }
                        }
                    }
                }
            }
            catch {}
        }

        /// <summary>
        /// A null or empty argument resets to the default localization. Otherwise only the file
        /// name is kept, so "C:\\x\\de.xml" becomes "de.xml", and the change is applied and saved
        /// only if that file in the localization directory reports a language; a file that reports
        /// none changes nothing.
        /// </summary>
        public void SetLocalization(string localizationFile)
        {
            if (localizationFile == null || localizationFile.Length == 0)
            {
                StiLocalization.Localization = string.Empty;
                // Stored settings are loaded before the Localization key is set and saved, so the
                // write starts from the current stored values.
                StiSettings.Load();
                StiSettings.Set("Localization", "FileName", string.Empty);
                StiSettings.Save();
                UpdateLocalization();
            }
            else
            {
                localizationFile = Path.GetFileName(localizationFile);
                string language;
                string description;
                string code;

                StiLocalization.GetParam(localizationFile, out language, out description, out code, StiOptions.Localization.GetDirectory());
                if (language != null && language != "")
                {
                    StiLocalization.Localization = localizationFile;
                    StiSettings.Load();
                    StiSettings.Set("Localization", "FileName", localizationFile);
                    StiSettings.Save();
                    UpdateLocalization();
                }
            }
        }

        /// <summary>
        /// Builds the export entries in two passes. The first pass collects the distinct
        /// GroupCategory values of enabled services in first-seen order. The second pass walks the
        /// services once per category, in that order. Data services go into a Data submenu, Image
        /// and Meta services share an Image submenu, and any other category is appended directly to
        /// the menu. For example, with enabled services A (category "Document"), B ("Data"), C
        /// ("Image"), D ("Meta") and E ("Data"), miSave ends as: Save Document File, A, Data ▸ (B,
        /// E), Image ▸ (C, D).
        /// </summary>
        private void BuildExportMenu()
        {
            // With no enabled export service both menus keep only their document-file item.
            if (!StiOptions.Services.Exports.Any(s => s.ServiceEnabled))
                return;

            // The Hashtable only tests membership, while the string collection keeps the
            // first-seen order used to build the menus.
            var exportCategories = new System.Collections.Hashtable();
            var exportCategoriesNames = new StiStringCollection();
            foreach (StiExportService service in StiOptions.Services.Exports.Where(s => s.ServiceEnabled))
            {
                // The Hashtable indexer returns null for an absent key, so each category is
                // recorded once.
                if (exportCategories[service.GroupCategory] == null)                
                {
                    exportCategories.Add(service.GroupCategory, service.GroupCategory);
                    exportCategoriesNames.Add(service.GroupCategory);
                }
            }

            ButtonItem buttonDataItem = null;
            ButtonItem buttonImageItem = null;
            ButtonItem buttonEmailDataItem = null;
            ButtonItem buttonEmailImageItem = null;

            foreach (string categoryName in exportCategoriesNames)
            {
                // The index restarts for every category, so the first button of each category
                // starts a group; in the example above both C and D begin a group inside the
                // shared Image submenu.
                int index = 0;
                foreach (var service in StiOptions.Services.Exports.Where(s => s.ServiceEnabled))
                {
                    if (categoryName == service.GroupCategory)
                    {
                        var button = new ButtonItem(service.ExportNameInMenu, service.ExportNameInMenu);                       
                        button.Image = StiServiceBitmapAttribute.GetImage(service.GetType());                        
                        if (index == 0) button.BeginGroup = true;
                        // The service object travels in Tag, and cmExport_Click reads it back from
                        // there.
                        button.Tag = service;
                        button.Click += new System.EventHandler(this.cmExport_Click);

                        // Buttons in categories other than Data, Image and Meta are inserted at
                        // SubItems.Count, which appends them after the items already in miSave.
                        if (service.GroupCategory == "Data")
                        {
                            if (buttonDataItem == null)
                            {
                                buttonDataItem = new ButtonItem();
                                buttonDataItem.BeginGroup = true;
                                buttonDataItem.Text = StiLocalization.Get("PropertyMain", "Data");
                            }
                            buttonDataItem.SubItems.Add(button);
                        }
                        else if (service.GroupCategory == "Image" || service.GroupCategory == "Meta")
                        {
                            if (buttonImageItem == null)
                            {
                                buttonImageItem = new ButtonItem();
                                buttonImageItem.BeginGroup = true;
                                buttonImageItem.Text = StiLocalization.Get("PropertyMain", "Image");
                            }
                            buttonImageItem.SubItems.Add(button);
                        }
                        else miSave.SubItems.Add(button, miSave.SubItems.Count);



                        // The email menu gets its own button objects carrying the same service but
                        // wired to cmSendEMail_Click; routing by category mirrors the save branch
                        // above.
                        var emailButton = new ButtonItem(service.ExportNameInMenu, service.ExportNameInMenu);
                        emailButton.Image = StiServiceBitmapAttribute.GetImage(service.GetType());
                        if (index == 0) emailButton.BeginGroup = true;
                        emailButton.Tag = service;
                        emailButton.Click += new System.EventHandler(this.cmSendEMail_Click);

                        if (service.GroupCategory == "Data")
                        {
                            if (buttonEmailDataItem == null)
                            {
                                buttonEmailDataItem = new ButtonItem();
                                buttonEmailDataItem.BeginGroup = true;
                                buttonEmailDataItem.Text = StiLocalization.Get("PropertyMain", "Data");
                            }
                            buttonEmailDataItem.SubItems.Add(emailButton);
                        }
                        else if (service.GroupCategory == "Image" || service.GroupCategory == "Meta")
                        {
                            if (buttonEmailImageItem == null)
                            {
                                buttonEmailImageItem = new ButtonItem();
                                buttonEmailImageItem.BeginGroup = true;
                                buttonEmailImageItem.Text = StiLocalization.Get("PropertyMain", "Image");
                            }
                            buttonEmailImageItem.SubItems.Add(emailButton);
                        }
                        else miSendEMail.SubItems.Add(emailButton, miSendEMail.SubItems.Count);

                        index++;
                    }
                }
            }

            // The submenus are added only after every service has been placed, so they always
            // follow the directly appended export buttons, and a submenu is created only if some
            // service falls into it.
            if (buttonDataItem != null) miSave.SubItems.Add(buttonDataItem);
            if (buttonImageItem != null) miSave.SubItems.Add(buttonImageItem);
            if (buttonEmailDataItem != null) miSendEMail.SubItems.Add(buttonEmailDataItem);
            if (buttonEmailImageItem != null) miSendEMail.SubItems.Add(buttonEmailImageItem);
        }

        /// <summary>
        /// Callers that want one language shown as selected must check it afterwards, as
        /// OnSelectLanguageClick does, because this clears every check in the language submenu.
        /// </summary>
        private void UpdateLocalization()
        {
            Localize();

            foreach (ButtonItem item in this.miSelectUILanguage.SubItems)
            {
                item.Checked = false;
            }
        }
        
        /// <summary>
        /// Thumbnail buttons are set up only when the taskbar option is on and the system is Vista
        /// or later; in every case the message still reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (StiOptions.Windows.Windows7TaskBarSupport && Windows7Taskbar.IsWindowsVistaOrGreater)
            {
                // Each time this message arrives, a new manager with three buttons replaces any
                // previous one.
                if (m.Msg == Windows7Taskbar.TaskbarButtonCreatedMessage)
                {
                    var formHandle = this.Handle;
                    Windows7Taskbar.SetThumbnailTooltip(formHandle, "Stimulsoft Reports Viewer");
                    thumbButtonManager = new ThumbButtonManager(formHandle);

                    // The ids 101, 102 and 103 identify the three thumbnail buttons to the
                    // manager; Open runs without a report, while Save and Print are skipped when
                    // the viewer has none.
                    var btn1 = thumbButtonManager.CreateThumbButton(101, Properties.Resources.IcoReportOpen, "Open Report");
                    btn1.Clicked += (sender, args) => { viewer.InvokeClickOpenButton(); };

                    var btn2 = thumbButtonManager.CreateThumbButton(102, Properties.Resources.IcoReportSave, "Save Report");
                    btn2.Clicked += (sender, args) => { if (viewer.Report != null)viewer.InvokeClickSaveButton(); };

                    var btn3 = thumbButtonManager.CreateThumbButton(103, Properties.Resources.IcoReportPrint, "Print Report");
                    btn3.Clicked += (sender, args) => { if (viewer.Report != null)viewer.InvokeClickPrintButton(); };

                    thumbButtonManager.AddThumbButtons(btn1, btn2, btn3);
                }

                // Once the manager exists, every later message is offered to it before the default
                // processing.
                if (thumbButtonManager != null)
                    thumbButtonManager.DispatchMessage(ref m);
            }
            base.WndProc(ref m);
        }
        #endregion

        #region Localize
        /// <summary>
        /// Retitles only the fixed menu items. The export buttons and submenus and the language
        /// entries keep the texts they were given when they were built.
        /// </summary>
        private void Localize()
        {
            this.Text = StiLocalization.Get("FormTitles", "ViewerApplication");

            this.miFile.Text = StiLocalization.Get("MainMenu", "menuFile");
            this.miOpen.Text = StiLocalization.Get("FormViewer", "Open");
            this.miSave.Text = StiLocalization.Get("FormViewer", "Save");
            // The Send EMail, Find and Editor texts go through StiHint.CreateHint, unlike the
            // other items, which take the localized string as it is.
            this.miSendEMail.Text = StiHint.CreateHint(StiLocalization.Get("FormViewer", "SendEMail"));
            this.miPrint.Text = StiLocalization.Get("FormViewer", "Print");
            this.miSelectUILanguage.Text = StiLocalization.Get("FormOptions", "SelectUILanguage");
            this.miExit.Text = StiLocalization.Get("MainMenu", "menuFileExit");

            this.miEdit.Text = StiLocalization.Get("MainMenu", "menuEdit");
            this.miPageAdd.Text = StiLocalization.Get("FormViewer", "PageNew");
            this.miPageDelete.Text = StiLocalization.Get("FormViewer", "PageDelete");
            this.miPageEdit.Text = StiLocalization.Get("FormViewer", "PageDesign");
            this.miPageSize.Text = StiLocalization.Get("FormViewer", "PageSize");
            this.miGoToPage.Text = StiLocalization.Get("FormViewer", "GoToPage");
            this.miToolFind.Text = StiHint.CreateHint(StiLocalization.Get("FormViewer", "Find"));
            this.miToolEditor.Text = StiHint.CreateHint(StiLocalization.Get("FormViewer", "Editor"));

            this.miView.Text = StiLocalization.Get("MainMenu", "menuView");
            this.miBookmarks.Text = StiLocalization.Get("FormViewer", "Bookmarks");
            this.miThumbnails.Text = StiLocalization.Get("FormViewer", "Thumbnails");
            this.miDotMatrixMode.Text = StiLocalization.Get("Export", "DotMatrixMode");
            this.miFullScreen.Text = StiLocalization.Get("FormViewer", "FullScreen");
            this.miZoomPageWidth.Text = StiLocalization.Get("FormViewer", "ZoomPageWidth");
            this.miZoomOnePage.Text = StiLocalization.Get("FormViewer", "ZoomOnePage");
            this.miZoomTwoPages.Text = StiLocalization.Get("FormViewer", "ZoomTwoPages");
            this.miViewModeSinglePage.Text = StiLocalization.Get("FormViewer", "PageViewModeSinglePage");
            this.miViewModeContinuesPages.Text = StiLocalization.Get("FormViewer", "PageViewModeContinuous");
            this.miViewModeMultiplePages.Text = StiLocalization.Get("FormViewer", "PageViewModeMultiplePages");
        }
        #endregion

        #region Handlers
        /// <summary>
        /// Expects a ButtonItem sender whose Tag is a localization file name, or null for Default.
        /// </summary>
        private void OnSelectLanguageClick(object sender, EventArgs e)
        {
            var item = sender as ButtonItem;
            SetLocalization(item.Tag as string);
            // Checked is set after SetLocalization because UpdateLocalization, called inside it,
            // unchecks every language entry.
            item.Checked = true;

            // Localize runs here whether or not SetLocalization accepted the file.
            Localize();
        }

        /// <summary>
        /// Wired to the viewer's own Close event in InitializeComponent, so closing from inside the
        /// viewer closes the whole window.
        /// </summary>
        private void viewer_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reads the export service from the clicked button's Tag and exports the current report
        /// with the third argument false; cmSendEMail_Click passes true for the email menu. An
        /// IOException is only shown to the user, and any other exception is also written to the
        /// log service first.
        /// </summary>
        internal void cmExport_Click(object sender, EventArgs e)
        {
            try
            {
                (((ButtonItem)sender).Tag as StiExportService).Export(this.viewer.Report, null, false);
            }
            catch (IOException ioe)
            {
                StiExceptionProvider.Show(ioe);
            }
            catch (Exception ex)
            {
                StiLogService.Write(this.GetType(), "Export document...ERROR");
                StiLogService.Write(this.GetType(), ex);
                StiExceptionProvider.Show(ex);
            }
        }

        /// <summary>
        /// Same as cmExport_Click, except that it passes true as the third argument to Export.
        /// </summary>
        internal void cmSendEMail_Click(object sender, EventArgs e)
        {
            try
            {
                (((ButtonItem)sender).Tag as StiExportService).Export(this.viewer.Report, null, true);
            }
            catch (IOException ioe)
            {
                StiExceptionProvider.Show(ioe);
            }
            catch (Exception ex)
            {
                StiLogService.Write(this.GetType(), "Export document...ERROR");
                StiLogService.Write(this.GetType(), ex);
                StiExceptionProvider.Show(ex);
            }
        }

        /// <summary>
        /// Uses InvokeOpen, whereas the taskbar Open button calls InvokeClickOpenButton.
        /// </summary>
        private void miOpen_Click(object sender, System.EventArgs e)
        {
            this.viewer.InvokeOpen();
        }

        private void miPrint_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeClickPrintButton();
        }

        private void miExit_Click(System.Object sender, System.EventArgs e)
        {
            Close();
        }

        private void miPageAdd_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokePageNew();
        }

        private void miPageDelete_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokePageDelete();
        }

        private void miPageEdit_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokePageDesign();
        }

        private void miPageSize_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokePageSize();
        }

        private void miToolFind_Click(object sender, System.EventArgs e)
        {
            this.viewer.InvokeToolFind();
        }

        private void miToolEditor_Click(object sender, System.EventArgs e)
        {
            this.viewer.InvokeToolEditor();
        }

        private void miGoToPage_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeJumpToPage();
        }

        private void miBookmarks_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SwitchBookmarks();
        }

        private void miThumbnails_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SwitchThumbnails();
        }

        /// <summary>
        /// The zoom handlers pass the percentage shown in their menu text, from 200 down to 10.
        /// </summary>
        private void miZoom200_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(200);
        }

        private void miZoom150_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(150);
        }

        private void miZoom100_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(100);
        }

        private void miZoom75_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(75);
        }

        private void miZoom50_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(50);
        }

        private void miZoom25_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(25);
        }

        private void miZoom10_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.SetZoom(10);
        }

        private void miDotMatrixMode_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeDotMatrix();
        }

        private void miFullScreen_Click(object sender, System.EventArgs e)
        {
            this.viewer.InvokeFullScreen();
        }

        private void miZoomOnePage_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeZoomOnePage();
        }

        private void miZoomTwoPages_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeZoomTwoPages();
        }

        private void miZoomPageWidth_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeZoomPageWidth();
        }

        private void miViewModeSinglePage_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeViewModeSinglePage();
        }

        private void miViewModeContinuesPages_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeViewModeContinuous();
        }

        private void miViewModeMultiplePages_Click(System.Object sender, System.EventArgs e)
        {
            this.viewer.InvokeViewModeMultiplePages();
        }

        private void miAbout_Click(System.Object sender, System.EventArgs e)
        {
            using (StiAboutForm aboutForm = new StiAboutForm())
            {
                aboutForm.ShowDialog();
            }
        }

        /// <summary>
        /// Copies the viewer's state onto the menus: each Enabled flag comes from the matching
        /// viewer getter, and Editor and Dot-Matrix Mode need both their enabled and visibility
        /// flags. All seven fixed-zoom items share the context-menu flag. Checked marks mirror the
        /// viewer's getters.
        /// </summary>
        private void viewer_RefreshControlState(object sender, EventArgs e)
        {
            this.miPrint.Enabled = this.viewer.GetPrintEnabled;
            this.miOpen.Enabled = this.viewer.GetOpenEnabled;
            this.miSave.Enabled = this.viewer.GetSaveEnabled;
            this.miSendEMail.Enabled = this.viewer.GetSendEMailEnabled;
            this.miBookmarks.Enabled = this.viewer.GetBookmarksPanelEnabled;
            this.miThumbnails.Enabled = this.viewer.GetThumbsPanelEnabled;
            this.miToolFind.Enabled = this.viewer.GetFindEnabled;
            this.miToolEditor.Enabled = this.viewer.GetEditorEnabled && this.viewer.GetEditorVisibility;
            this.miFullScreen.Enabled = this.viewer.GetFullScreenEnabled;
            this.miZoomOnePage.Enabled = this.viewer.GetZoomOnePageEnabled;
            this.miZoomTwoPages.Enabled = this.viewer.GetZoomTwoPagesEnabled;
            this.miZoomPageWidth.Enabled = this.viewer.GetZoomPageWidthEnabled;
            this.miViewModeSinglePage.Enabled = this.viewer.GetViewModeSinglePageEnabled;
            this.miViewModeContinuesPages.Enabled = this.viewer.GetViewModeContinuousEnabled;
            this.miViewModeMultiplePages.Enabled = this.viewer.GetViewModeMultiplePagesEnabled;
            this.miDotMatrixMode.Enabled = this.viewer.GetDotMatrixModeButtonEnabled && this.viewer.GetDotMatrixModeButtonVisibility;
            this.miGoToPage.Enabled = this.viewer.GetPageControlEnabled;
            this.miPageAdd.Enabled = this.viewer.GetPageNewEnabled;
            this.miPageDelete.Enabled = this.viewer.GetPageDeleteEnabled;
            this.miPageEdit.Enabled = this.viewer.GetPageDesignEnabled;
            this.miPageSize.Enabled = this.viewer.GetPageSizeEnabled;
            this.miZoom10.Enabled = this.miZoom25.Enabled = this.miZoom50.Enabled =
                this.miZoom75.Enabled = this.miZoom100.Enabled = this.miZoom150.Enabled =
                this.miZoom200.Enabled = viewer.GetContextMenuEnabled;
            this.miZoomOnePage.Enabled = this.viewer.GetZoomOnePageEnabled;
            this.miZoomPageWidth.Enabled = this.viewer.GetZoomPageWidthEnabled;
            this.miZoomTwoPages.Enabled = this.viewer.GetZoomTwoPagesEnabled;
            this.miToolFind.Checked = this.viewer.GetFindChecked;
            this.miToolEditor.Checked = this.viewer.GetEditorChecked;
            this.miZoomOnePage.Checked = this.viewer.GetZoomOnePageChecked;
            this.miZoomTwoPages.Checked = this.viewer.GetZoomTwoPagesChecked;
            this.miZoomPageWidth.Checked = this.viewer.GetZoomPageWidthChecked;
            this.miZoom10.Checked = this.viewer.GetZoom10Checked;
            this.miZoom25.Checked = this.viewer.GetZoom25Checked;
            this.miZoom50.Checked = this.viewer.GetZoom50Checked;
            this.miZoom75.Checked = this.viewer.GetZoom75Checked;
            this.miZoom100.Checked = this.viewer.GetZoom100Checked;
            this.miZoom150.Checked = this.viewer.GetZoom150Checked;
            this.miZoom200.Checked = this.viewer.GetZoom200Checked;
            // Each view-mode item is checked only when PageViewMode equals its value, so at most
            // one of the three shows a check.
            this.miViewModeSinglePage.Checked = this.viewer.PageViewMode == StiPageViewMode.SinglePage;
            this.miViewModeContinuesPages.Checked = this.viewer.PageViewMode == StiPageViewMode.Continuous;
            this.miViewModeMultiplePages.Checked = this.viewer.PageViewMode == StiPageViewMode.MultiplePages;
        }

        /// <summary>
        /// Saves in the viewer's own document format through its Save button action, separate from
        /// the export services.
        /// </summary>
        private void miSaveDocumentFile_Click(object sender, EventArgs e)
        {
            this.viewer.InvokeClickSaveButton();
        }

        /// <summary>
        /// Sends the document file by email through the viewer's own button action, separate from
        /// the export-service email entries.
        /// </summary>
        private void miSendEMailDocumentFile_Click(object sender, EventArgs e)
        {
            this.viewer.InvokeClickSendEMailButton();
        }
        
        #endregion

        #region Form Members

        /// <summary>
        /// Disposing the container releases the bar manager and the image list that were registered
        /// with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: the viewer fills the client area; dockSite7, 25 pixels high, holds
        /// the File, Edit and View menu bar at the top; and the other dock sites start empty with
        /// zero width or height. Menu icons are picked by index from imageList1, and the menu texts
        /// set here are placeholders that Localize overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(StiViewerForm));
            this.viewer = new Stimulsoft.Report.Viewer.StiViewerControl();
            this.dotNetBarManager1 = new Stimulsoft.Controls.Win.DotNetBar.DotNetBarManager(this.components);
            this.dockSite4 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dockSite1 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.dockSite2 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.dockSite8 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.dockSite5 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.dockSite6 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.dockSite7 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.bar1 = new Stimulsoft.Controls.Win.DotNetBar.Bar();
            this.miFile = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miOpen = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSave = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSaveDocumentFile = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSendEMail = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSendEMailDocumentFile = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miPrint = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSelectUILanguage = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miExit = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miEdit = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miPageAdd = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miPageDelete = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miPageEdit = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miPageSize = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miToolFind = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miToolEditor = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miGoToPage = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miView = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miBookmarks = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miThumbnails = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom200 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom150 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom100 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom75 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom50 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom25 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom10 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miDotMatrixMode = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miFullScreen = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoomOnePage = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoomTwoPages = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoomPageWidth = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miViewModeSinglePage = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miViewModeContinuesPages = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miViewModeMultiplePages = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.dockSite3 = new Stimulsoft.Controls.Win.DotNetBar.DockSite();
            this.buttonItem3 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem5 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem2 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem4 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem6 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSaveCSV = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSaveDBF = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSaveXML = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSaveDIF = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miSaveSYLK = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem8 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem9 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem10 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem11 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.buttonItem13 = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.miZoom = new Stimulsoft.Controls.Win.DotNetBar.ButtonItem();
            this.dockSite7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // viewer
            // 
            this.viewer.AllowDrop = true;
            this.viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewer.Location = new System.Drawing.Point(0, 25);
            this.viewer.Name = "viewer";
            this.viewer.PageViewMode = Stimulsoft.Report.Viewer.StiPageViewMode.Continuous;
            this.viewer.Report = null;
            this.viewer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.viewer.ShowZoom = true;
            this.viewer.Size = new System.Drawing.Size(629, 411);
            this.viewer.TabIndex = 0;
            this.viewer.Close += new EventHandler(this.viewer_Close);
            // 
            // dotNetBarManager1
            // 
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.F1);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.CtrlC);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.CtrlA);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.CtrlV);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.CtrlX);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.CtrlZ);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.CtrlY);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.Del);
            this.dotNetBarManager1.AutoDispatchShortcuts.Add(Stimulsoft.Controls.Win.DotNetBar.eShortcut.Ins);
            this.dotNetBarManager1.BottomDockSite = this.dockSite4;
            this.dotNetBarManager1.EnableFullSizeDock = false;
            this.dotNetBarManager1.Images = this.imageList1;
            this.dotNetBarManager1.LeftDockSite = this.dockSite1;
            this.dotNetBarManager1.ParentForm = this;
            this.dotNetBarManager1.RightDockSite = this.dockSite2;
            this.dotNetBarManager1.Style = Stimulsoft.Controls.Win.DotNetBar.eDotNetBarStyle.Office2003;
            this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite8;
            this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite5;
            this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite6;
            this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite7;
            this.dotNetBarManager1.TopDockSite = this.dockSite3;
            // 
            // dockSite4
            // 
            this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite4.Location = new System.Drawing.Point(0, 436);
            this.dockSite4.Name = "dockSite4";
            this.dockSite4.Size = new System.Drawing.Size(629, 0);
            this.dockSite4.TabIndex = 4;
            this.dockSite4.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Bookmarks.png");
            this.imageList1.Images.SetKeyName(1, "CollapseAll.png");
            this.imageList1.Images.SetKeyName(2, "DotMatrix.png");
            this.imageList1.Images.SetKeyName(3, "Editor.png");
            this.imageList1.Images.SetKeyName(4, "ExpandAll.png");
            this.imageList1.Images.SetKeyName(5, "Find.png");
            this.imageList1.Images.SetKeyName(6, "FindClose.png");
            this.imageList1.Images.SetKeyName(7, "FindCloseHover.png");
            this.imageList1.Images.SetKeyName(8, "FindNext.png");
            this.imageList1.Images.SetKeyName(9, "FindPrevious.png");
            this.imageList1.Images.SetKeyName(10, "FullScreen.png");
            this.imageList1.Images.SetKeyName(11, "PageDelete.png");
            this.imageList1.Images.SetKeyName(12, "PageDesign.png");
            this.imageList1.Images.SetKeyName(13, "PageFirst.png");
            this.imageList1.Images.SetKeyName(14, "PageLast.png");
            this.imageList1.Images.SetKeyName(15, "PageNew.png");
            this.imageList1.Images.SetKeyName(16, "PageNext.png");
            this.imageList1.Images.SetKeyName(17, "PagePrevious.png");
            this.imageList1.Images.SetKeyName(18, "PageSize.png");
            this.imageList1.Images.SetKeyName(19, "ReportOpen.png");
            this.imageList1.Images.SetKeyName(20, "ReportPrint.png");
            this.imageList1.Images.SetKeyName(21, "ReportSave.png");
            this.imageList1.Images.SetKeyName(22, "SaveDocumentFile.png");
            this.imageList1.Images.SetKeyName(23, "SendEMail.png");
            this.imageList1.Images.SetKeyName(24, "Thumbs.png");
            this.imageList1.Images.SetKeyName(25, "ViewModeContinuous.png");
            this.imageList1.Images.SetKeyName(26, "ViewModeMultiplePages.png");
            this.imageList1.Images.SetKeyName(27, "ViewModeSinglePage.png");
            this.imageList1.Images.SetKeyName(28, "ZoomMultiplePages.png");
            this.imageList1.Images.SetKeyName(29, "ZoomOnePage.png");
            this.imageList1.Images.SetKeyName(30, "ZoomPageWidth.png");
            this.imageList1.Images.SetKeyName(31, "ZoomTwoPages.png");
            this.imageList1.Images.SetKeyName(32, "About.png");
            // 
            // dockSite1
            // 
            this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite1.Location = new System.Drawing.Point(0, 25);
            this.dockSite1.Name = "dockSite1";
            this.dockSite1.Size = new System.Drawing.Size(0, 411);
            this.dockSite1.TabIndex = 1;
            this.dockSite1.TabStop = false;
            // 
            // dockSite2
            // 
            this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite2.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite2.Location = new System.Drawing.Point(629, 25);
            this.dockSite2.Name = "dockSite2";
            this.dockSite2.Size = new System.Drawing.Size(0, 411);
            this.dockSite2.TabIndex = 2;
            this.dockSite2.TabStop = false;
            // 
            // dockSite8
            // 
            this.dockSite8.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite8.Location = new System.Drawing.Point(0, 436);
            this.dockSite8.Name = "dockSite8";
            this.dockSite8.Size = new System.Drawing.Size(629, 0);
            this.dockSite8.TabIndex = 8;
            this.dockSite8.TabStop = false;
            // 
            // dockSite5
            // 
            this.dockSite5.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite5.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite5.Location = new System.Drawing.Point(0, 25);
            this.dockSite5.Name = "dockSite5";
            this.dockSite5.Size = new System.Drawing.Size(0, 411);
            this.dockSite5.TabIndex = 5;
            this.dockSite5.TabStop = false;
            // 
            // dockSite6
            // 
            this.dockSite6.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite6.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite6.Location = new System.Drawing.Point(629, 25);
            this.dockSite6.Name = "dockSite6";
            this.dockSite6.Size = new System.Drawing.Size(0, 411);
            this.dockSite6.TabIndex = 6;
            this.dockSite6.TabStop = false;
            // 
            // dockSite7
            // 
            this.dockSite7.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite7.Controls.Add(this.bar1);
            this.dockSite7.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite7.Location = new System.Drawing.Point(0, 0);
            this.dockSite7.Name = "dockSite7";
            this.dockSite7.Size = new System.Drawing.Size(629, 25);
            this.dockSite7.TabIndex = 7;
            this.dockSite7.TabStop = false;
            // 
            // bar1
            // 
            this.bar1.AccessibleDescription = "DotNetBar Bar (bar1)";
            this.bar1.AccessibleName = "DotNetBar Bar";
            this.bar1.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
            this.bar1.DockSide = Stimulsoft.Controls.Win.DotNetBar.eDockSide.Top;
            this.bar1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.bar1.Items.AddRange(new Stimulsoft.Controls.Win.DotNetBar.BaseItem[] {
            this.miFile,
            this.miEdit,
            this.miView});
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.MenuBar = true;
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(629, 24);
            this.bar1.Stretch = true;
            this.bar1.Style = Stimulsoft.Controls.Win.DotNetBar.eDotNetBarStyle.Office2003;
            this.bar1.TabIndex = 0;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // miFile
            // 
            this.miFile.Name = "miFile";
            this.miFile.PopupPositionAdjusted = false;
            this.miFile.SubItems.AddRange(new Stimulsoft.Controls.Win.DotNetBar.BaseItem[] {
            this.miOpen,
            this.miSave,
            this.miSendEMail,
            this.miPrint,
            this.miSelectUILanguage,
            this.miExit});
            this.miFile.Text = "&File";
            // 
            // miOpen
            // 
            this.miOpen.ImageIndex = 19;
            this.miOpen.Name = "miOpen";
            this.miOpen.PopupPositionAdjusted = false;
            this.miOpen.Text = "&Open";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            // 
            // miSave
            // 
            this.miSave.BeginGroup = true;
            this.miSave.ImageIndex = 21;
            this.miSave.Name = "miSave";
            this.miSave.PopupPositionAdjusted = false;
            this.miSave.SubItems.AddRange(new Stimulsoft.Controls.Win.DotNetBar.BaseItem[] {
            this.miSaveDocumentFile});
            this.miSave.Text = "&Save";
            // 
            // miSaveDocumentFile
            // 
            this.miSaveDocumentFile.ImageIndex = 22;
            this.miSaveDocumentFile.Name = "miSaveDocumentFile";
            this.miSaveDocumentFile.PopupPositionAdjusted = false;
            this.miSaveDocumentFile.Text = "Save Document File";
            this.miSaveDocumentFile.Click += new System.EventHandler(this.miSaveDocumentFile_Click);
            // 
            // miSendEMail
            // 
            this.miSendEMail.ImageIndex = 23;
            this.miSendEMail.Name = "miSendEMail";
            this.miSendEMail.PopupPositionAdjusted = false;
            this.miSendEMail.SubItems.AddRange(new Stimulsoft.Controls.Win.DotNetBar.BaseItem[] {
            this.miSendEMailDocumentFile});
            this.miSendEMail.Text = "Send EMail";
            // 
            // miSendEMailDocumentFile
            // 
            this.miSendEMailDocumentFile.ImageIndex = 22;
            this.miSendEMailDocumentFile.Name = "miSendEMailDocumentFile";
            this.miSendEMailDocumentFile.PopupPositionAdjusted = false;
            this.miSendEMailDocumentFile.Text = "Send EMail Document File";
            this.miSendEMailDocumentFile.Click += new System.EventHandler(this.miSendEMailDocumentFile_Click);
            // 
            // miPrint
            // 
            this.miPrint.BeginGroup = true;
            this.miPrint.ImageIndex = 20;
            this.miPrint.Name = "miPrint";
            this.miPrint.PopupPositionAdjusted = false;
            this.miPrint.Text = "&Print";
            this.miPrint.Click += new System.EventHandler(this.miPrint_Click);
            // 
            // miSelectUILanguage
            // 
            this.miSelectUILanguage.BeginGroup = true;
            this.miSelectUILanguage.Name = "miSelectUILanguage";
            this.miSelectUILanguage.PopupPositionAdjusted = false;
            this.miSelectUILanguage.Text = "Select UI Language";
            // 
            // miExit
            // 
            this.miExit.BeginGroup = true;
            this.miExit.Name = "miExit";
            this.miExit.PopupPositionAdjusted = false;
            this.miExit.Text = "E&xit";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miEdit
            // 
            this.miEdit.Name = "miEdit";
            this.miEdit.PopupPositionAdjusted = false;
            this.miEdit.SubItems.AddRange(new Stimulsoft.Controls.Win.DotNetBar.BaseItem[] {
            this.miPageAdd,
            this.miPageDelete,
            this.miPageEdit,
            this.miPageSize,
            this.miToolFind,
            this.miToolEditor,
            this.miGoToPage});
            this.miEdit.Text = "Edit";
            // 
            // miPageAdd
            // 
            this.miPageAdd.ImageIndex = 15;
            this.miPageAdd.Name = "miPageAdd";
            this.miPageAdd.PopupPositionAdjusted = false;
            this.miPageAdd.Text = "Page Add";
            this.miPageAdd.Click += new System.EventHandler(this.miPageAdd_Click);
            // 
            // miPageDelete
            // 
            this.miPageDelete.ImageIndex = 11;
            this.miPageDelete.Name = "miPageDelete";
            this.miPageDelete.PopupPositionAdjusted = false;
            this.miPageDelete.Text = "Page Delete";
            this.miPageDelete.Click += new System.EventHandler(this.miPageDelete_Click);
            // 
            // miPageEdit
            // 
            this.miPageEdit.ImageIndex = 12;
            this.miPageEdit.Name = "miPageEdit";
            this.miPageEdit.PopupPositionAdjusted = false;
            this.miPageEdit.Text = "Page Edit";
            this.miPageEdit.Click += new System.EventHandler(this.miPageEdit_Click);
            // 
            // miPageSize
            // 
            this.miPageSize.ImageIndex = 18;
            this.miPageSize.Name = "miPageSize";
            this.miPageSize.PopupPositionAdjusted = false;
            this.miPageSize.Text = "Page Size";
            this.miPageSize.Click += new System.EventHandler(this.miPageSize_Click);
            // 
            // miToolFind
            // 
            this.miToolFind.BeginGroup = true;
            this.miToolFind.ImageIndex = 5;
            this.miToolFind.Name = "miToolFind";
            this.miToolFind.PopupPositionAdjusted = false;
            this.miToolFind.Text = "Find Tool";
            this.miToolFind.Click += new System.EventHandler(this.miToolFind_Click);
            // 
            // miToolEditor
            // 
            this.miToolEditor.ImageIndex = 3;
            this.miToolEditor.Name = "miToolEditor";
            this.miToolEditor.PopupPositionAdjusted = false;
            this.miToolEditor.Text = "Editor Tool";
            this.miToolEditor.Click += new System.EventHandler(this.miToolEditor_Click);
            // 
            // miGoToPage
            // 
            this.miGoToPage.BeginGroup = true;
            this.miGoToPage.Name = "miGoToPage";
            this.miGoToPage.PopupPositionAdjusted = false;
            this.miGoToPage.Text = "Go To Page";
            this.miGoToPage.Click += new System.EventHandler(this.miGoToPage_Click);
            // 
            // miView
            // 
            this.miView.Name = "miView";
            this.miView.PopupPositionAdjusted = false;
            this.miView.SubItems.AddRange(new Stimulsoft.Controls.Win.DotNetBar.BaseItem[] {
            this.miBookmarks,
            this.miThumbnails,
            this.miZoom200,
            this.miZoom150,
            this.miZoom100,
            this.miZoom75,
            this.miZoom50,
            this.miZoom25,
            this.miZoom10,
            this.miDotMatrixMode,
            this.miFullScreen,
            this.miZoomOnePage,
            this.miZoomTwoPages,
            this.miZoomPageWidth,
            this.miViewModeSinglePage,
            this.miViewModeContinuesPages,
            this.miViewModeMultiplePages});
            this.miView.Text = "View";
            // 
            // miBookmarks
            // 
            this.miBookmarks.ImageIndex = 0;
            this.miBookmarks.Name = "miBookmarks";
            this.miBookmarks.PopupPositionAdjusted = false;
            this.miBookmarks.Text = "Bookmarks";
            this.miBookmarks.Click += new System.EventHandler(this.miBookmarks_Click);
            // 
            // miThumbnails
            // 
            this.miThumbnails.ImageIndex = 24;
            this.miThumbnails.Name = "miThumbnails";
            this.miThumbnails.PopupPositionAdjusted = false;
            this.miThumbnails.Text = "Thumbnails";
            this.miThumbnails.Click += new System.EventHandler(this.miThumbnails_Click);
            // 
            // miZoom200
            // 
            this.miZoom200.BeginGroup = true;
            this.miZoom200.Name = "miZoom200";
            this.miZoom200.PopupPositionAdjusted = false;
            this.miZoom200.Text = "200%";
            this.miZoom200.Click += new System.EventHandler(this.miZoom200_Click);
            // 
            // miZoom150
            // 
            this.miZoom150.Name = "miZoom150";
            this.miZoom150.PopupPositionAdjusted = false;
            this.miZoom150.Text = "150%";
            this.miZoom150.Click += new System.EventHandler(this.miZoom150_Click);
            // 
            // miZoom100
            // 
            this.miZoom100.Name = "miZoom100";
            this.miZoom100.PopupPositionAdjusted = false;
            this.miZoom100.Text = "100%";
            this.miZoom100.Click += new System.EventHandler(this.miZoom100_Click);
            // 
            // miZoom75
            // 
            this.miZoom75.Name = "miZoom75";
            this.miZoom75.PopupPositionAdjusted = false;
            this.miZoom75.Text = "75%";
            this.miZoom75.Click += new System.EventHandler(this.miZoom75_Click);
            // 
            // miZoom50
            // 
            this.miZoom50.Name = "miZoom50";
            this.miZoom50.PopupPositionAdjusted = false;
            this.miZoom50.Text = "50%";
            this.miZoom50.Click += new System.EventHandler(this.miZoom50_Click);
            // 
            // miZoom25
            // 
            this.miZoom25.Name = "miZoom25";
            this.miZoom25.PopupPositionAdjusted = false;
            this.miZoom25.Text = "25%";
            this.miZoom25.Click += new System.EventHandler(this.miZoom25_Click);
            // 
            // miZoom10
            // 
            this.miZoom10.Name = "miZoom10";
            this.miZoom10.PopupPositionAdjusted = false;
            this.miZoom10.Text = "10%";
            this.miZoom10.Click += new System.EventHandler(this.miZoom10_Click);
            // 
            // miDotMatrixMode
            // 
            this.miDotMatrixMode.BeginGroup = true;
            this.miDotMatrixMode.ImageIndex = 2;
            this.miDotMatrixMode.Name = "miDotMatrixMode";
            this.miDotMatrixMode.PopupPositionAdjusted = false;
            this.miDotMatrixMode.Text = "Dot-Matrix Mode";
            this.miDotMatrixMode.Click += new System.EventHandler(this.miDotMatrixMode_Click);
            // 
            // miFullScreen
            // 
            this.miFullScreen.ImageIndex = 10;
            this.miFullScreen.Name = "miFullScreen";
            this.miFullScreen.PopupPositionAdjusted = false;
            this.miFullScreen.Text = "Full Screen";
            this.miFullScreen.Click += new System.EventHandler(this.miFullScreen_Click);
            // 
            // miZoomOnePage
            // 
            this.miZoomOnePage.BeginGroup = true;
            this.miZoomOnePage.ImageIndex = 29;
            this.miZoomOnePage.Name = "miZoomOnePage";
            this.miZoomOnePage.PopupPositionAdjusted = false;
            this.miZoomOnePage.Text = "One Page";
            this.miZoomOnePage.Click += new System.EventHandler(this.miZoomOnePage_Click);
            // 
            // miZoomTwoPages
            // 
            this.miZoomTwoPages.ImageIndex = 31;
            this.miZoomTwoPages.Name = "miZoomTwoPages";
            this.miZoomTwoPages.PopupPositionAdjusted = false;
            this.miZoomTwoPages.Text = "Two Pages";
            this.miZoomTwoPages.Click += new System.EventHandler(this.miZoomTwoPages_Click);
            // 
            // miZoomPageWidth
            // 
            this.miZoomPageWidth.ImageIndex = 30;
            this.miZoomPageWidth.Name = "miZoomPageWidth";
            this.miZoomPageWidth.PopupPositionAdjusted = false;
            this.miZoomPageWidth.Text = "Page Width";
            this.miZoomPageWidth.Click += new System.EventHandler(this.miZoomPageWidth_Click);
            // 
            // miViewModeSinglePage
            // 
            this.miViewModeSinglePage.BeginGroup = true;
            this.miViewModeSinglePage.ImageIndex = 27;
            this.miViewModeSinglePage.Name = "miViewModeSinglePage";
            this.miViewModeSinglePage.PopupPositionAdjusted = false;
            this.miViewModeSinglePage.Text = "Single Page";
            this.miViewModeSinglePage.Click += new System.EventHandler(this.miViewModeSinglePage_Click);
            // 
            // miViewModeContinuesPages
            // 
            this.miViewModeContinuesPages.ImageIndex = 25;
            this.miViewModeContinuesPages.Name = "miViewModeContinuesPages";
            this.miViewModeContinuesPages.PopupPositionAdjusted = false;
            this.miViewModeContinuesPages.Text = "Continues Pages";
            this.miViewModeContinuesPages.Click += new System.EventHandler(this.miViewModeContinuesPages_Click);
            // 
            // miViewModeMultiplePages
            // 
            this.miViewModeMultiplePages.ImageIndex = 26;
            this.miViewModeMultiplePages.Name = "miViewModeMultiplePages";
            this.miViewModeMultiplePages.PopupPositionAdjusted = false;
            this.miViewModeMultiplePages.Text = "Multiple Pages";
            this.miViewModeMultiplePages.Click += new System.EventHandler(this.miViewModeMultiplePages_Click);
            // 
            // dockSite3
            // 
            this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite3.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite3.Location = new System.Drawing.Point(0, 25);
            this.dockSite3.Name = "dockSite3";
            this.dockSite3.Size = new System.Drawing.Size(629, 0);
            this.dockSite3.TabIndex = 3;
            this.dockSite3.TabStop = false;
            // 
            // buttonItem3
            // 
            this.buttonItem3.BeginGroup = true;
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.PopupPositionAdjusted = false;
            this.buttonItem3.Text = "Save TEXT";
            // 
            // buttonItem5
            // 
            this.buttonItem5.Name = "buttonItem5";
            this.buttonItem5.PopupPositionAdjusted = false;
            this.buttonItem5.Text = "New Item";
            // 
            // buttonItem2
            // 
            this.buttonItem2.BeginGroup = true;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.PopupPositionAdjusted = false;
            this.buttonItem2.Text = "New Item";
            // 
            // buttonItem4
            // 
            this.buttonItem4.Name = "buttonItem4";
            this.buttonItem4.PopupPositionAdjusted = false;
            this.buttonItem4.Text = "New Item";
            // 
            // buttonItem6
            // 
            this.buttonItem6.Name = "buttonItem6";
            this.buttonItem6.PopupPositionAdjusted = false;
            this.buttonItem6.Text = "New Item";
            // 
            // miSaveCSV
            // 
            this.miSaveCSV.Name = "miSaveCSV";
            this.miSaveCSV.PopupPositionAdjusted = false;
            this.miSaveCSV.Text = "Save CSV";
            // 
            // miSaveDBF
            // 
            this.miSaveDBF.Name = "miSaveDBF";
            this.miSaveDBF.PopupPositionAdjusted = false;
            this.miSaveDBF.Text = "Save DBF";
            // 
            // miSaveXML
            // 
            this.miSaveXML.Name = "miSaveXML";
            this.miSaveXML.PopupPositionAdjusted = false;
            this.miSaveXML.Text = "Save XML";
            // 
            // miSaveDIF
            // 
            this.miSaveDIF.Name = "miSaveDIF";
            this.miSaveDIF.PopupPositionAdjusted = false;
            this.miSaveDIF.Text = "Save DIF";
            // 
            // miSaveSYLK
            // 
            this.miSaveSYLK.Name = "miSaveSYLK";
            this.miSaveSYLK.PopupPositionAdjusted = false;
            this.miSaveSYLK.Text = "Save SYLK";
            // 
            // buttonItem8
            // 
            this.buttonItem8.Name = "buttonItem8";
            this.buttonItem8.PopupPositionAdjusted = false;
            this.buttonItem8.Text = "New Item";
            // 
            // buttonItem9
            // 
            this.buttonItem9.Name = "buttonItem9";
            this.buttonItem9.PopupPositionAdjusted = false;
            this.buttonItem9.Text = "New Item";
            // 
            // buttonItem10
            // 
            this.buttonItem10.Name = "buttonItem10";
            this.buttonItem10.PopupPositionAdjusted = false;
            this.buttonItem10.Text = "New Item";
            // 
            // buttonItem11
            // 
            this.buttonItem11.Name = "buttonItem11";
            this.buttonItem11.PopupPositionAdjusted = false;
            this.buttonItem11.Text = "New Item";
            // 
            // buttonItem13
            // 
            this.buttonItem13.Name = "buttonItem13";
            this.buttonItem13.PopupPositionAdjusted = false;
            this.buttonItem13.Text = "New Item";
            // 
            // miZoom
            // 
            this.miZoom.Name = "miZoom";
            this.miZoom.PopupPositionAdjusted = false;
            this.miZoom.Text = "New Item";
            // 
            // StiViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(629, 436);
            this.Controls.Add(this.dockSite2);
            this.Controls.Add(this.dockSite1);
            this.Controls.Add(this.viewer);
            this.Controls.Add(this.dockSite3);
            this.Controls.Add(this.dockSite4);
            this.Controls.Add(this.dockSite5);
            this.Controls.Add(this.dockSite6);
            this.Controls.Add(this.dockSite7);
            this.Controls.Add(this.dockSite8);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "StiViewerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "StiViewerForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.dockSite7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion Form Members
    }
}
#endregion
