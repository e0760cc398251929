/*
 * Holds a WPF control that fills a wrap panel with fading-in wizard buttons. The blank-report
 * wizard service comes first, then one button for each template service from the WPF wizard
 * library. The panel is built once, on the first Loaded event. Each label is kept with its service
 * in Tag so Localize can reread the names. A wizard button asks the main window to run the
 * designer for a wizard type, guarded by the window's run block. A template button runs the
 * template wizard, saves the resulting report to a temporary file and passes that path to the main
 * window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Base.Design;
using Stimulsoft.Client.Designer.Services;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for StiRecentListElement.xaml
    /// </summary>
    [DesignTimeVisible(false)]
    internal partial class StiRecentListElement : UserControl
    {
        #region Fields
        /// <summary>
        /// Labels from both button kinds; each Tag holds the service whose ServiceName Localize
        /// reads again.
        /// </summary>
        private List<TextBlock> wizardTextBlocks = new List<TextBlock>();
        private StiMainWindow mainWindow;
        #endregion

        /// <summary>
        /// The group header is localized at once, but the buttons are only created when the control
        /// first loads.
        /// </summary>
        public StiRecentListElement(StiMainWindow mainWindow)
        {
            InitializeComponent();
            this.mainWindow = mainWindow;
            LocalizeInternal();
        }

        private void LocalizeInternal()
        {
            groupCreateNewReport.Header = Stimulsoft.Base.Localization.StiLocalization.Get("Wizards", "groupCreateNewReport");
        }

        public void Localize()
        {
            LocalizeInternal();

            foreach (var block in wizardTextBlocks)
            {
                // The Tag type tells the two service kinds apart; both expose ServiceName but
                // under different types.
                if (block.Tag is StiWizardService)
                    block.Text = ((StiWizardService)block.Tag).ServiceName;

                else if (block.Tag is Stimulsoft.Wizard.Wpf.Services.StiWizardService)
                    block.Text = ((Stimulsoft.Wizard.Wpf.Services.StiWizardService)block.Tag).ServiceName;
            }
        }

        private void Build()
        {
            wrapPanelReports.Children.Clear();

            var wizardServices = new List<StiWizardService>();
            // This list holds only the blank-report service, so the first loop makes one button.
            wizardServices.Add(new StiBlankReportWizardService());

            int index = 0;
            foreach (var service in wizardServices)
            {
                var stackPanel = new StackPanel { Margin = new Thickness(4), IsHitTestVisible = false };

                // Any system scale other than Scale100 uses the double-size image.
                string url = SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100 ? service.ImagePath : service.ImagePath_x2;
                var image = new Image
                {
                    Stretch = Stretch.UniformToFill,
                    Width = 144,
                    Height = 203,
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(url, UriKind.RelativeOrAbsolute))
                };
                var label = new TextBlock { Text = service.ServiceName, TextAlignment = TextAlignment.Center, Margin = new Thickness(2, 8, 2, 4), Tag = service };
                wizardTextBlocks.Add(label);
                stackPanel.Children.Add(image);
                stackPanel.Children.Add(label);

                // Starts fully transparent so the animation fades it in; Tag carries the service
                // to the click handler.
                var ribbonButton = new RibbonButton
                {
                    Tag = service,
                    Width = 175,
                    Height = 245,
                    Opacity = 0,
                    Content = stackPanel,
                };
                ribbonButton.Click += OnWizardButtonClick;
                // Staggered fade: button n starts at 0.05 + 0.05n seconds, so the first appears at
                // 0.05 s and the third at 0.15 s, each over 0.2 s. The index keeps counting into
                // the template loop so the stagger continues.
                var animation = new DoubleAnimation
                {
                    From = 0,
                    To = 1,
                    EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn },
                    BeginTime = TimeSpan.FromSeconds(0.05 + 0.05 * index),
                    Duration = new Duration(TimeSpan.FromSeconds(0.2))
                };
                ribbonButton.BeginAnimation(OpacityProperty, animation);
                wrapPanelReports.Children.Add(ribbonButton);
                index++;
            }

            foreach (var template in Stimulsoft.Wizard.Wpf.Services.StiWizardService.GetServices())
            {
                var stackPanel = new StackPanel { Margin = new Thickness(4), IsHitTestVisible = false };

                string url = SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100 ? template.ImagePath : template.ImagePath_x2;
                var image = new Image
                {
                    Stretch = Stretch.UniformToFill,
                    Width = 144,
                    Height = 203,
                    Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(url, UriKind.RelativeOrAbsolute))
                };
                var label = new TextBlock { Text = template.ServiceName, TextAlignment = TextAlignment.Center, Margin = new Thickness(2, 8, 2, 4), Tag = template };
                wizardTextBlocks.Add(label);
                stackPanel.Children.Add(image);
                stackPanel.Children.Add(label);

                var ribbonButton = new RibbonButton
                {
                    Tag = template,
                    Width = 175,
                    Height = 245,
                    Opacity = 0,
                    Content = stackPanel,
                };
                // Same layout as the wizard buttons, but clicks go to OnTemplateClick and Tag
                // holds the template service.
                ribbonButton.Click += OnTemplateClick;
                var animation = new DoubleAnimation
                {
                    From = 0,
                    To = 1,
                    EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn },
                    BeginTime = TimeSpan.FromSeconds(0.05 + 0.05 * index),
                    Duration = new Duration(TimeSpan.FromSeconds(0.2))
                };
                ribbonButton.BeginAnimation(OpacityProperty, animation);
                wrapPanelReports.Children.Add(ribbonButton);
                index++;
            }
        }

        private void ThisLoaded(object sender, RoutedEventArgs e)
        {
            // Unhooked before building, so a later Loaded event, raised again when the control
            // re-enters the tree, does not add a second set of buttons.
            this.Loaded -= ThisLoaded;

            Build();
        }

        private void OnWizardButtonClick(object sender, RoutedEventArgs e)
        {
            // Marks the click handled so it does not bubble to parent elements.
            e.Handled = true;

            try
            {
                // Repeated clicks while a run is blocked do nothing; the block is set before the
                // designer is started.
                if (mainWindow.IsRunBlocked)
                    return;
                
                mainWindow.BlockRunning();

                var service = (StiWizardService)((RibbonButton)sender).Tag;
                // Only BlankDashboard opens the dashboards designer; every other wizard type opens
                // the reports designer.
                var designerType = service.ServiceType == StiDesignerWizardServiceType.BlankDashboard ? StiDesignerType.Dashboards : StiDesignerType.Reports;
                mainWindow.RunDesigner(designerType, service.ServiceType);
            }
            catch (Exception ex)
            {
                StiWpfExceptionProvider.Show(ex);
            }
        }
        
        private void OnTemplateClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var wizardService = (Stimulsoft.Wizard.Wpf.Services.StiWizardService)((RibbonButton)sender).Tag;

            try
            {
                var report = wizardService.Run(mainWindow);
                // A null report ends the click with no file written and no designer started.
                if (report == null) return;

                string designerTempFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Temp\Stimulsoft");
                // Example path: <LocalApplicationData>\Temp\Stimulsoft\<ServiceName>.mrt, reused
                // for each run of the same template.
                string path = System.IO.Path.Combine(designerTempFolder, wizardService.ServiceName + ".mrt");

                try
                {
                    if (!System.IO.Directory.Exists(designerTempFolder))
                        System.IO.Directory.CreateDirectory(designerTempFolder);

                    //delete if exist
                    if (System.IO.File.Exists(path))
                        System.IO.File.Delete(path);
                }
                catch { }

                report.Save(path);

                mainWindow.RunTemplateInDesigner(path);
            }
            catch (Exception ex)
            {
                StiWpfExceptionProvider.Show(ex);
            }
        }
    }
}
