/*
 * Builds the start page's grid of report wizards and carries each choice through to a separate
 * designer process. On first load it adds a blank-report button and then one button per template
 * wizard, fading them in one after another. A blank-report click is passed to the main window's
 * RunDesigner, while a template click runs the wizard, saves the resulting report to a per-user
 * temporary folder and passes that file to the main window. StiDesignerLauncher turns a platform,
 * report path, switch and data folder into a designer command line, starts that program and
 * decides from the run mode whether the start window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using Stimulsoft.Report;
using Stimulsoft.Base.Design;
using Stimulsoft.Client.Designer.Services;
using Stimulsoft.Base.Wizards;
using System.Windows.Media.Animation;
using Stimulsoft.Base;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Base.Localization;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for StiRecentListElement.xaml
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    internal partial class StiRecentListElement : UserControl
    {
        #region Fields
        /// <summary>
        /// Owner window passed in by the constructor; all three click handlers go through it, so it
        /// must be set before any button exists.
        /// </summary>
        private StiMainWindow mainWindow;
        /// <summary>
        /// Every wizard label created by Build, kept so Localize can refresh their text without
        /// walking the visual tree.
        /// </summary>
        private List<System.Windows.Controls.TextBlock> wizardTextBlocks = new List<TextBlock>();
        #endregion

        #region Methods for Localization
        private void LocalizeInternal()
        {
            this.groupCreateNewReport.Header = StiLocalization.Get("Wizards", "groupCreateNewReport");
            // The shared back-button text has its "< " prefix and every "&" removed before it is
            // shown next to the arrow image.
            this.labelBack.Text = StiLocalization.Get("Wizards", "ButtonBack").Replace("< ", string.Empty).Replace("&", string.Empty);
        }

        /// <summary>
        /// Refreshes the fixed labels and then each wizard label, re-reading ServiceName from the
        /// service object stored in that label's Tag.
        /// </summary>
        public void Localize()
        {
            LocalizeInternal();

            foreach (var block in this.wizardTextBlocks)
            {
                // Blank-report labels and template labels hold two different StiWizardService
                // types, so the Tag type decides which ServiceName is read.
                if (block.Tag is StiWizardService)
                    block.Text = ((StiWizardService)block.Tag).ServiceName;

                else if (block.Tag is Stimulsoft.Wizard.Wpf.Services.StiWizardService)
                    block.Text = ((Stimulsoft.Wizard.Wpf.Services.StiWizardService)block.Tag).ServiceName;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills the wrap panel in two passes, blank-report wizards first and then template
        /// wizards, and gives each button a fade-in that starts a little later than the one before
        /// it.
        /// </summary>
        private void Build()
        {
            this.wrapPanelReports.Children.Clear();

            List<StiWizardService> list = new List<StiWizardService>();
            list.Add(new StiBlankReportWizardService());
            list.Add(new StiBlankDashboardWizardService());
            int count = 0;

            foreach (StiWizardService service in list)
            {
                // Hit testing is off for the button content, so the mouse lands on the
                // RibbonButton itself and not on its image or text.
                StackPanel panel = new StackPanel
                {
                    Margin = new Thickness(4),
                    IsHitTestVisible = false
                };

                // At 100% system scale the normal image is used, and at any other scale the
                // double-resolution image.
                string imagePath = SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100 ? service.ImagePath : service.ImagePath_x2;
                Image image = new Image
                {
                    Stretch = Stretch.UniformToFill,
                    Width = 144,
                    Height = 203,
                    Source = new BitmapImage(new Uri(imagePath, UriKind.RelativeOrAbsolute))
                };

                TextBlock textBlock = new TextBlock
                {
                    Text = service.ServiceName,
                    TextAlignment = TextAlignment.Center,
                    Margin = new Thickness(2, 8, 2, 4),
                    Tag = service
                };
                wizardTextBlocks.Add(textBlock);

                panel.Children.Add(image);
                panel.Children.Add(textBlock);

                // Buttons start fully transparent and only become visible through the opacity
                // animation below.
                RibbonButton button = new RibbonButton()
                {
                    Tag = service,
                    Width = 175,
                    Height = 245,
                    Opacity = 0,
                    Content = panel
                };

                button.Click += new RoutedEventHandler(OnWizardButtonClick);

                // BeginTime grows by 0.05 s per button: the third button (count 2) starts at 0.15
                // s and is fully opaque at 0.35 s.
                var animation = new DoubleAnimation()
                {
                    From = 0,
                    To = 1,
                    EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn },
                    BeginTime = TimeSpan.FromSeconds(0.05 + (0.05 * count)),
                    Duration = new Duration(TimeSpan.FromSeconds(0.2))
                };

                button.BeginAnimation(OpacityProperty, animation);

                this.wrapPanelReports.Children.Add(button);
                count++;
            }

            // count is not reset, so the template buttons carry on the stagger after the
            // blank-report buttons.
            var wizards = Stimulsoft.Wizard.Wpf.Services.StiWizardService.Wizards;
            foreach (IStiWizardService wizard in wizards)
            {
                StackPanel panel = new StackPanel
                {
                    Margin = new Thickness(4),
                    IsHitTestVisible = false
                };

                // The template wizard supplies its own image, which the cast expects to be a WPF
                // Image.
                Image image = (Image)wizard.GetWpfImage();

                TextBlock textBlock = new TextBlock
                {
                    Text = wizard.ServiceName,
                    TextAlignment = TextAlignment.Center,
                    Margin = new Thickness(2, 8, 2, 4),
                    Tag = wizard
                };
                wizardTextBlocks.Add(textBlock);

                panel.Children.Add(image);
                panel.Children.Add(textBlock);

                RibbonButton button = new RibbonButton()
                {
                    Tag = wizard,
                    Width = 175,
                    Height = 245,
                    Opacity = 0,
                    Content = panel
                };

                // Template buttons use OnTemplateClick, which builds the report here instead of
                // launching a wizard in the designer.
                button.Click += new RoutedEventHandler(OnTemplateClick);

                var animation = new DoubleAnimation()
                {
                    From = 0,
                    To = 1,
                    EasingFunction = new CircleEase { EasingMode = EasingMode.EaseIn },
                    BeginTime = TimeSpan.FromSeconds(0.05 + (0.05 * count)),
                    Duration = new Duration(TimeSpan.FromSeconds(0.2))
                };

                button.BeginAnimation(OpacityProperty, animation);

                this.wrapPanelReports.Children.Add(button);
                count++;
            }
        }
        #endregion
        #region Handlers
        /// <summary>
        /// Loaded can fire each time the control re-enters the visual tree, so the handler detaches
        /// itself and Build runs once, without restarting the fade-in or adding the labels again.
        /// </summary>
        private void ThisLoaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= ThisLoaded;
            Build();
        }

        /// <summary>
        /// Checks the main window's IsRunBlocked flag and returns without doing anything when it is
        /// set; otherwise it calls BlockRunning before asking the main window to start the designer
        /// in wizard mode. Any exception is shown to the user.
        /// </summary>
        private void OnWizardButtonClick(object sender, RoutedEventArgs e)
        {
            // Marks the routed click handled so it does not bubble further up the tree.
            e.Handled = true;
            try
            {
                if (this.mainWindow.IsRunBlocked)
                    return;

                this.mainWindow.BlockRunning();
                
                StiWizardService wizard = (StiWizardService)((RibbonButton)sender).Tag;
                // The blank dashboard opens the dashboards designer; every other wizard the wizard one.
                var designerType = wizard.ServiceType == StiDesignerWizardServiceType.BlankDashboard ? StiDesignerType.Dashboards : StiDesignerType.Wizard;
                this.mainWindow.RunDesigner(designerType, wizard.ServiceType);
            }
            catch (Exception exception)
            {
                StiWpfExceptionProvider.Show(exception, null);
            }
        }

        /// <summary>
        /// Runs the chosen template wizard modally over the main window and hands the saved result
        /// to the main window's designer launch.
        /// </summary>
        private void OnTemplateClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;

            var wizard = (Stimulsoft.Wizard.Wpf.Services.StiWizardService)((RibbonButton)sender).Tag;

            try
            {
                // A null or non-report result ends the click with nothing saved.
                StiReport report = wizard.Run(this.mainWindow, null) as StiReport;

                if (report == null)
                    return;

                // The file is written to LocalApplicationData\Temp\Stimulsoft\<ServiceName>.mrt,
                // so running the same template again overwrites the previous file.
                string designerTempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Temp\Stimulsoft");
                string path = Path.Combine(designerTempFolder, $"{wizard.ServiceName}.mrt");
                
                // Errors from creating the folder or deleting the old file are ignored here; a
                // failing Save below still reaches the outer catch and is shown.
                try
                {
                    if (!Directory.Exists(designerTempFolder))
                        Directory.CreateDirectory(designerTempFolder);

                    if (File.Exists(path))
                        File.Delete(path);
                }
                catch { }

                report.Save(path);
                this.mainWindow.RunTemplateInDesigner(path);
            }
            catch (Exception exception)
            {
                StiWpfExceptionProvider.Show(exception, null);
            }
        }

        /// <summary>
        /// The back button goes through the main window's InvokeEscape instead of handling
        /// navigation here.
        /// </summary>
        private void OnBackClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.mainWindow.InvokeEscape(null);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Scales the back arrow and sets the fixed labels right away, while the wizard buttons
        /// wait for the first Loaded event.
        /// </summary>
        public StiRecentListElement(StiMainWindow mainWindow)
        {
            InitializeComponent();
            this.mainWindow = mainWindow;
            StiMainWindow.SetScaleBitmapImage("Back", ref imageBack, 16, 16);
            LocalizeInternal();
        }
        #endregion
    }
}
