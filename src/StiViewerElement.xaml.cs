/*
 * Hosts the report viewer control for the main window. The constructor applies the shared toolbar
 * style and localizes the control. RenderReport takes a report file through loading, compilation,
 * error checks, rendering and display. During a render, a progress overlay sits in
 * progressContainer and isReportRenderingNow rejects a second call, and the finally block clears
 * both. A successful render also saves a thumbnail and passes it to the owner window for the list
 * item.
 */
using System;
using System.IO;
using System.Windows.Controls;
using Stimulsoft.Report;
using Viewer.Controls;
using System.Windows;
using Stimulsoft.Report.Check;
using Stimulsoft.Report.Viewer;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Report.Export;
using Microsoft.Win32;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for StiViewerElement.xaml
    /// </summary>
    public partial class StiViewerElement : UserControl, IDisposable
    {
        #region Fields
        private Style toolbarStyle;
        private StiMainWindow ownerWindow;
        private bool isReportRenderingNow = false;
        private StiCheckHelper checkHelper;
        #endregion

        /// <summary>
        /// Creates a new instance of the class StiViewerElement.
        /// </summary>
        public StiViewerElement(StiMainWindow ownerWindow, Style toolbarStyle)
        {
            // A global viewer option, set before InitializeComponent builds viewerControl.
            StiOptions.Viewer.Windows.ShowThumbsPanel = false;
            this.InitializeComponent();

            this.ownerWindow = ownerWindow;
            this.toolbarStyle = toolbarStyle;

            // All three toolbars share the style passed in by the owner, and the two lower bars
            // get only a top border line.
            this.viewerControl.MainToolBar.Style = toolbarStyle;
            this.viewerControl.ViewModeToolBar.Style = toolbarStyle;
            this.viewerControl.ViewModeToolBar.BorderThickness = new Thickness(0, 1, 0, 0);
            this.viewerControl.PageControlToolBar.Style = toolbarStyle;
            this.viewerControl.PageControlToolBar.BorderThickness = new Thickness(0, 1, 0, 0);

            Localize();
        }

        public void Localize()
        {
            if (viewerControl != null) viewerControl.Localize();
        }

        public void Dispose()
        {
            // The control is removed from rootGrid, and the report is detached before the viewer
            // is disposed. The owner reference is then dropped.
            rootGrid.Children.Clear();
            if (viewerControl != null)
            {
                viewerControl.Report = null;
                viewerControl.Dispose();
            }
            ownerWindow = null;
        }

        #region Methods

        public void RenderReport(string file, DemoReportsListBoxItem item)
        {
            // Cleared so that Compile, which receives it by ref, reports checks for this file
            // only.
            this.checkHelper = null;
            this.tabItemViewerDashboard.Content = null;
            // Blocks a second render from starting while one is in progress. It stands before the
            // try, so the running render keeps its flag and progress overlay; past it, the finally
            // block clears both on every exit path.
            if (this.isReportRenderingNow)
                return;

            try
            {
                this.isReportRenderingNow = true;
                StiOptions.Engine.AllowProgressExternalAccess = true;
                // The overlay starts hidden. StiCloudProgressInformation wraps it and is assigned
                // to report.Progress below. The container is emptied first so only one overlay
                // exists.
                var progress = new StiCloudProgressControl
                {
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Visibility = Visibility.Hidden
                };

                this.progressContainer.Children.Clear();
                this.progressContainer.Children.Add(progress);
                var progressInfo = new StiCloudProgressInformation(progress);

                // Both paths are recorded before the null and existence checks, so a null or
                // missing file still updates them.
                ownerWindow.LastViewedPath = file;
                ownerWindow.CurrentReportPath = file;

                // A null file clears the viewer. The finally block still resets the flag and
                // removes the overlay.
                if (file == null)
                {
                    viewerControl.Report = null;
                    this.tabControl.SelectedIndex = 0;
                    return;
                }

                var fileName = System.IO.Path.GetFileName(file);
                if (File.Exists(file))
                {                    
                    var report = new StiReport();

                    bool isError = false;
                    try
                    {
                        report.Load(file);
                        this.tabControl.SelectedIndex = 0;

                        var compiledReport = StiReportCompiler.Compile(file, report, ref this.checkHelper);
                        // When the checks find errors, a balloon lists them at the main toolbar
                        // and the method returns, so the viewer keeps whatever report it already
                        // showed.
                        if (this.checkHelper != null && this.checkHelper.ErrorsCount > 0)
                        {
                            var balloon = new StiChecksBalloonUserControl(this.checkHelper, report, this.ownerWindow);
                            balloon.Show(this.viewerControl.MainToolBar);
                            return;
                        }
                        else
                        {
                            report = compiledReport;
                        }

                        StiFriendlyDataHelper.RegisterFriendlyData(report, ownerWindow.Data);
                        report.Progress = progressInfo;
                        report.RenderWithWpf();

                        // A thumbnail is saved only for a completed render, and the owner uses it
                        // to refresh the list item.
                        if (report.IsRendered)
                        {
                            var thumbnailBytes = StiThumbnailHelper.SaveThumbnail(report, file);
                            ownerWindow.UpdateItemThumbnail(item, thumbnailBytes);
                        }
                    }
                    catch (Exception ex)
                    {
                        isError = true;
                        // An exception raised after the report was stopped is not shown.
                        if (!report.IsStopped)
                            StiWpfExceptionProvider.Show(ex, null, false);
                    }

                    // The viewer receives the report only when rendering was neither stopped nor
                    // failed, and it then jumps to the first page.
                    if (!report.IsStopped && !isError)
                    {
                        this.viewerControl.Report = report;
                        this.viewerControl.InvokePageFirst();
                    }
                }
                else
                {
                    this.tabControl.SelectedIndex = 0;
                    MessageBox.Show("'" + fileName + "' not found");
                }
            }
            finally
            {
                this.isReportRenderingNow = false;
                this.progressContainer.Children.Clear();
            }
        }

        #endregion
    }
}
