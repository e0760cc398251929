/*
 * Hosts a report viewer control inside a tab and turns a report file path into a shown document.
 * RenderReport loads the saved layout and compiles it, collecting check results. If the checks
 * found errors it stops and shows a balloon listing them. Otherwise it registers the owner
 * window's data, renders with a progress control laid over the viewer, stores a thumbnail for the
 * list item and hands the rendered report to the viewer. The owner window is shared state: it
 * supplies the data and receives the last and current paths and the thumbnail.
 */
using Stimulsoft.Base.Design;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report;
using Stimulsoft.Report.Check;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Wpf;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Viewer.Controls;

namespace Viewer
{
    public partial class StiViewerElement : UserControl, IDisposable
    {
        #region Fields
        private System.Windows.Style toolbarStyle;
        /// <summary>
        /// Owner window that supplies the data set and records paths and thumbnails; set to null in
        /// Dispose.
        /// </summary>
        private StiMainWindow ownerWindow;

        /// <summary>
        /// True while RenderReport is working on a report; RenderReport returns at once when it
        /// finds it already set.
        /// </summary>
        private bool isReportRenderingNow;

        /// <summary>
        /// Check results from the last compile; reset to null at the start of each RenderReport and
        /// filled by the compiler through a ref argument.
        /// </summary>
        private StiCheckHelper checkHelper;
        #endregion

        #region Methods
        public StiViewerElement(StiMainWindow ownerWindow, System.Windows.Style toolbarStyle)
        {
            // Process-wide static viewer option, set before InitializeComponent creates the viewer
            // control from the markup.
            StiOptions.Viewer.Windows.ShowThumbsPanel = false;

            this.InitializeComponent();

            this.ownerWindow = ownerWindow;
            this.toolbarStyle = toolbarStyle;

            this.viewerControl.MainToolBar.Style = toolbarStyle;
            this.viewerControl.ViewModeToolBar.Style = toolbarStyle;
            // The view-mode and page toolbars get a top border of one unit on top of the shared
            // style.
            this.viewerControl.ViewModeToolBar.BorderThickness = new System.Windows.Thickness(0, 1, 0, 0);
            this.viewerControl.PageControlToolBar.Style = toolbarStyle;
            this.viewerControl.PageControlToolBar.BorderThickness = new System.Windows.Thickness(0, 1, 0, 0);

            this.Localize();
        }

        public void Localize()
        {
            if (this.viewerControl != null)
            {
                this.viewerControl.Localize();
            }
        }

        public void Dispose()
        {
            // Visual children are removed and the report detached before the viewer is disposed,
            // and the owner reference is dropped so this element no longer holds the main window.
            this.rootGrid.Children.Clear();

            if (this.viewerControl != null)
            {
                this.viewerControl.Report = null;
                this.viewerControl.Dispose();
            }
            this.ownerWindow = null;
        }

        public void RenderReport(string file, DemoReportsListBoxItem item)
        {
            checkHelper = null;
            // The dashboard tab is emptied on every call, including one with a null file.
            this.tabItemViewerDashboard.Content = null;

            if (this.isReportRenderingNow)
                return;

            try
            {
                this.isReportRenderingNow = true;

                StiOptions.Engine.AllowProgressExternalAccess = true;

                // Starts collapsed; it is wrapped in a progress-information object that is given
                // to the report before rendering, and the finally block removes it again.
                StiCloudProgressControl cloudProgress = new StiCloudProgressControl
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Visibility = Visibility.Collapsed
                };

                this.progressContainer.Children.Clear();
                this.progressContainer.Children.Add(cloudProgress);
                StiCloudProgressInformation info = new StiCloudProgressInformation(cloudProgress);

                // Both paths are recorded before the file is checked, so a null or missing path is
                // stored too.
                this.ownerWindow.LastViewedPath = file;
                this.ownerWindow.CurrentReportPath = file;

                // A null file clears the viewer and returns to the first tab without loading
                // anything.
                if (file == null)
                {
                    this.viewerControl.Report = null;

                    this.tabControl.SelectedIndex = 0;
                }
                else
                {
                    string exampleName = Path.GetFileName(file);

                    if (File.Exists(file))
                    {
                        StiReport report = new StiReport();
                        bool exceptionFlag = false;
                        try
                        {
                            report.Load(file);

                            this.tabControl.SelectedIndex = 0;

                            // Compile returns a new report and fills checkHelper. If it reports
                            // any errors, the loaded but uncompiled report goes to a balloon
                            // anchored to the main toolbar, and nothing is rendered or shown.
                            StiReport newReport = StiReportCompiler.Compile(file, report, ref checkHelper);

                            if (checkHelper != null && checkHelper.ErrorsCount > 0)
                            {
                                StiChecksBalloonUserControl balloon = new StiChecksBalloonUserControl(checkHelper, report, this.ownerWindow);
                                balloon.Show(this.viewerControl.MainToolBar);

                                return;
                            }

                            else
                            {
                                report = newReport;
                            }

                            // The owner window's data is registered with the compiled report
                            // before rendering so the report can read it.
                            StiFriendlyDataHelper.RegisterFriendlyData(report, ownerWindow.Data);

                            report.Progress = info;

                            report.RenderWithWpf();

                            // A thumbnail is only saved and pushed to the list item once rendering
                            // has finished.
                            if (report.IsRendered)
                            {
                                byte[] thumbnail = StiThumbnailHelper.SaveThumbnail(report, file);
                                this.ownerWindow.UpdateItemThumbnail(item, thumbnail);
                            }                            
                        }
                        catch (Exception e)
                        {
                            // Marks failure so the viewer is not handed this report below; the
                            // error dialog is skipped when the report was stopped.
                            exceptionFlag = true;

                            if (!report.IsStopped)
                                StiWpfExceptionProvider.Show(e, null, false);
                        }

                        // The viewer only receives the report when rendering was neither stopped
                        // nor failed, and it then jumps to the first page.
                        if (!report.IsStopped && !exceptionFlag)
                        {
                            this.viewerControl.Report = report;
                            this.viewerControl.InvokePageFirst();
                        }
                    }
                    else
                    {
                        this.tabControl.SelectedIndex = 0;
                        MessageBox.Show("'" + exampleName + "' not found");
                    }
                }
            }
            finally
            {
                // Runs on every exit past the busy check, including the early return after failed
                // checks, so the flag is cleared and the progress control removed.
                this.isReportRenderingNow = false;
                this.progressContainer.Children.Clear();
            }
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Fires when the viewer opens a file by itself; only LastViewedPath is updated, and
        /// CurrentReportPath keeps the path set by RenderReport.
        /// </summary>
        private void OnViewerControlReportOpened(object sender, Stimulsoft.Report.Wpf.Events.StiReportOpenedInViewerEventArgs e)
        {
            this.ownerWindow.LastViewedPath = e.FileName;
        }
        #endregion
    }
}
