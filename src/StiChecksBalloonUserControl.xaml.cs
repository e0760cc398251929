/*
 * Shows a slide-down balloon under a target element that sums up the report check results held by
 * a StiCheckHelper, with one panel for each kind of message whose count is above zero. Show builds
 * the Popup, fills the panels and starts two DispatcherTimers. A left click closes the balloon and
 * opens the full checks viewer as a modal dialog of the main window, while a right click only
 * closes it. Show must be called after construction, because the handlers rely on the popup and
 * timers it creates.
 */
using Stimulsoft.Base.Localization;
using Stimulsoft.Client.Designer.Check;
using Stimulsoft.Client.Designer.Helpers;
using Stimulsoft.Report;
using Stimulsoft.Report.Check;
using Stimulsoft.Report.Wpf;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for StiChecksBalloonUserControl.xaml
    /// </summary>
    [DesignTimeVisible(false)]
    public sealed partial class StiChecksBalloonUserControl : UserControl
    {
        #region Fields
        StiCheckHelper checkHelper;
        StiMainWindow ownerWindow;
        StiReport report;

        /// <summary>
        /// Element the balloon is placed under, kept so OnSizeChanged can recenter the popup
        /// against this element's width.
        /// </summary>
        FrameworkElement target;
        Popup popupInformation;
        /// <summary>
        /// Closes the balloon 30 seconds after Show, unless it was closed earlier, in which case
        /// OnPopupInformationClosed stops it.
        /// </summary>
        DispatcherTimer timerAutoClose;
        #endregion

        internal StiChecksBalloonUserControl(StiCheckHelper checkHelper, StiReport report, StiMainWindow ownerWindow)
        {
            this.InitializeComponent();

            // In design mode the constructor returns here, leaving the fields null and the images
            // unset.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            this.checkHelper = checkHelper;
            this.report = report;
            this.ownerWindow = ownerWindow;

            this.InitImages();
        }

        #region Methods
        private void InitImages()
        {
            imageError.SetScaleImage(@"Check/Images/Error", 16, 16);
            imageWarning.SetScaleImage(@"Check/Images/Warning", 16, 16);
            imageMessage.SetScaleImage(@"Check/Images/Message", 16, 16);
            imageReportRenderingMessage.SetScaleImage(@"Check/Images/ReportRenderingMessage", 16, 16);
        }

        public void Show(FrameworkElement target)
        {
            this.target = target;
            // Horizontal offset that treats the balloon as 250 units wide: a 400-wide target gives
            // (400 - 250) / 2 = 75, and a target narrower than 250 gives a negative offset.
            double x = (target.ActualWidth - 250) / 2;

            popupInformation = new Popup
            {
                Placement = PlacementMode.Bottom,
                AllowsTransparency = true,
                PopupAnimation = PopupAnimation.Slide,
                HorizontalOffset = x,
                VerticalOffset = 0.0,
                PlacementTarget = target,
                Child = this,
            };
            // The click is marked handled and the balloon closes before the viewer opens, so the
            // popup is gone while the modal dialog runs; any exception while building or showing
            // the viewer is reported rather than propagated.
            popupInformation.MouseLeftButtonDown += (sender, e) =>
            {
                e.Handled = true;
                (sender as Popup).IsOpen = false;

                try
                {
                    var view = new StiChecksViewerWindow(this.report)
                    {
                        Owner = this.ownerWindow
                    };
                    view.ShowDialog();
                }
                catch (Exception ex)
                {
                    StiWpfExceptionProvider.Show(ex, null, false);
                }
            };
            popupInformation.MouseRightButtonDown += (sender, e) =>
            {
                e.Handled = true;
                (sender as Popup).IsOpen = false;
            };

            #region Fill
            // Each panel is visible only when its count is above zero; its text fills the shared
            // InfoMessage format with the count and the localized category name.
            if (checkHelper.ErrorsCount > 0)
            {
                textBlockErrors.Text = string.Format(StiLocalization.Get("Report", "InfoMessage"), checkHelper.ErrorsCount, StiLocalization.Get("Report", "Errors"));
                panelErrors.Visibility = Visibility.Visible;
            }
            else panelErrors.Visibility = Visibility.Collapsed;

            if (checkHelper.WarningsCount > 0)
            {
                textBlockWarnings.Text = string.Format(StiLocalization.Get("Report", "InfoMessage"), checkHelper.WarningsCount, StiLocalization.Get("Report", "Warnings"));
                panelWarnings.Visibility = Visibility.Visible;
            }
            else panelWarnings.Visibility = Visibility.Collapsed;

            if (checkHelper.InformationMessagesCount > 0)
            {
                textBlockInformationMessages.Text = string.Format(StiLocalization.Get("Report", "InfoMessage"), checkHelper.InformationMessagesCount, StiLocalization.Get("Report", "InformationMessages"));
                panelInformationMessages.Visibility = Visibility.Visible;
            }
            else panelInformationMessages.Visibility = Visibility.Collapsed;

            if (checkHelper.ReportRenderingMessagesCount > 0)
            {
                textBlockReportRenderingMessages.Text = string.Format(StiLocalization.Get("Report", "InfoMessage"), checkHelper.ReportRenderingMessagesCount, StiLocalization.Get("Report", "ReportRenderingMessages"));
                panelReportRenderingMessages.Visibility = Visibility.Visible;
            }
            else panelReportRenderingMessages.Visibility = Visibility.Collapsed;
            #endregion
            // Subscribed before the popup opens, so the first size change after opening recomputes
            // the offset.
            this.SizeChanged += OnSizeChanged;
            popupInformation.Closed += OnPopupInformationClosed;
            popupInformation.IsOpen = true;

            // StaysOpen keeps its default of true at first, so clicks outside the popup are
            // ignored for 0.3 s; the one-shot tick then sets it to false, after which an outside
            // click closes the popup.
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.3) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                popupInformation.StaysOpen = false;
            };
            timer.Start();

            this.timerAutoClose = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
            this.timerAutoClose.Tick += this.OnAutoCloseTick;
            this.timerAutoClose.Start();
        }

        private void OnPopupInformationClosed(object sender, EventArgs e)
        {
            this.timerAutoClose.Stop();
        }

        /// <summary>
        /// The timer is stopped first so the tick fires only once; closing the popup then also
        /// raises Closed.
        /// </summary>
        private void OnAutoCloseTick(object sender, EventArgs e)
        {
            this.timerAutoClose.Stop();
            this.popupInformation.IsOpen = false;
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Unsubscribes at the first call, so the offset is recomputed once per Show, using the
            // same formula as Show.
            this.SizeChanged -= this.OnSizeChanged;

            double x = (target.ActualWidth - 250) / 2;

            popupInformation.HorizontalOffset = x;
        }

        #endregion
    }
}
