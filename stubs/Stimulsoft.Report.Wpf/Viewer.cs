/*
 * Stand-in for the reporting library's WPF viewer control and the template wizards. The viewer
 * shows the rendered pages of its report one at a time, with page and zoom toolbars, and opens
 * report files itself (raising ReportOpened). A template wizard asks for a title and builds a
 * report from its template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stimulsoft.Base.Localization;
using Stimulsoft.Base.Wizards;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Wpf.Events;

namespace Stimulsoft.Report.Viewer
{
    public class StiWpfViewerControl : UserControl, IDisposable
    {
        private readonly Image pageImage = new Image { Stretch = System.Windows.Media.Stretch.None };
        private readonly TextBlock pageLabel = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 6, 0) };
        private readonly Button openButton = new Button();
        private StiReport report;
        private int currentPage;
        private double zoom = 1;

        /// <summary>
        /// The stub's toolbars hold only an Open button, page stepping and zoom in or out, and it
        /// shows a single page at a time; the library's WPF viewer also has printing, saving and
        /// export, among other tools.
        /// </summary>
        public StiWpfViewerControl()
        {
            openButton.Click += (s, e) => Open();
            MainToolBar.Items.Add(openButton);
            PageControlToolBar.Items.Add(CreateButton("|<", () => InvokePageFirst()));
            PageControlToolBar.Items.Add(CreateButton("<", () => ShowPage(currentPage - 1)));
            PageControlToolBar.Items.Add(pageLabel);
            PageControlToolBar.Items.Add(CreateButton(">", () => ShowPage(currentPage + 1)));
            PageControlToolBar.Items.Add(CreateButton(">|", () => ShowPage(int.MaxValue)));
            ViewModeToolBar.Items.Add(CreateButton("-", () => { zoom = Math.Max(0.1, zoom - 0.25); ShowPage(currentPage); }));
            ViewModeToolBar.Items.Add(CreateButton("+", () => { zoom += 0.25; ShowPage(currentPage); }));

            var panel = new DockPanel();
            DockPanel.SetDock(MainToolBar, Dock.Top);
            DockPanel.SetDock(PageControlToolBar, Dock.Bottom);
            DockPanel.SetDock(ViewModeToolBar, Dock.Bottom);
            panel.Children.Add(MainToolBar);
            panel.Children.Add(PageControlToolBar);
            panel.Children.Add(ViewModeToolBar);
            panel.Children.Add(new ScrollViewer { Content = pageImage, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = panel;
            Localize();
        }

        public event StiReportOpenedInViewerEventHandler ReportOpened;

        public ToolBar MainToolBar { get; } = new ToolBar();
        public ToolBar ViewModeToolBar { get; } = new ToolBar();
        public ToolBar PageControlToolBar { get; } = new ToolBar();

        public StiReport Report
        {
            get { return report; }
            set
            {
                report = value;
                if (report != null && !report.IsRendered) report.Render();
                ShowPage(0);
            }
        }

        public void Localize()
        {
            openButton.Content = StiLocalization.Get("Buttons", "Open");
        }

        public void Refresh()
        {
            ShowPage(currentPage);
        }

        public void InvokePageFirst()
        {
            ShowPage(0);
        }

        private void Open()
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Reports (*.mrt;*.mdc)|*.mrt;*.mdc" };
            if (dialog.ShowDialog() != true) return;
            var newReport = new StiReport();
            newReport.Load(dialog.FileName);
            Report = newReport;
            ReportOpened?.Invoke(this, new StiReportOpenedInViewerEventArgs(dialog.FileName));
        }

        private void ShowPage(int index)
        {
            var pages = report?.RenderedPages;
            if (pages == null || pages.Count == 0)
            {
                pageImage.Source = null;
                pageLabel.Text = string.Empty;
                return;
            }
            currentPage = Math.Max(0, Math.Min(index, pages.Count - 1));
            pageLabel.Text = string.Format("{0} / {1}", currentPage + 1, pages.Count);
            pageImage.Source = ToImageSource(pages[currentPage], zoom);
        }

        internal static BitmapImage ToImageSource(StiPage page, double zoom)
        {
            var image = new BitmapImage();
            using (var bitmap = page.GetImage((float)zoom))
            {
                var ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ms.Position = 0;
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = ms;
                image.EndInit();
            }
            return image;
        }

        private static Button CreateButton(string text, Action action)
        {
            var button = new Button { Content = text, MinWidth = 24 };
            button.Click += (s, e) => action();
            return button;
        }

        public void Dispose()
        {
            report = null;
            pageImage.Source = null;
        }
    }
}

namespace Stimulsoft.Base.Wizards
{
    public interface IStiWizardService
    {
        string ServiceName { get; }
        object GetWpfImage();
    }

    /// <summary>Registers the template wizards.</summary>
    public static class StiWizardSettings
    {
        public static void Init()
        {
            var wizards = Stimulsoft.Wizard.Wpf.Services.StiWizardService.Wizards;
            wizards.Clear();
            wizards.Add(new Stimulsoft.Wizard.Wpf.Services.StiWizardService("Standard Report", new[] { "Title", "Text" }));
            wizards.Add(new Stimulsoft.Wizard.Wpf.Services.StiWizardService("Invoice", new[] { "Invoice", "Customer", "Total" }));
        }
    }
}

namespace Stimulsoft.Wizard.Wpf.Services
{
    /// <summary>A template wizard: asks for the report's title and builds a page of the template's texts under it.</summary>
    public class StiWizardService : IStiWizardService
    {
        private readonly string[] texts;

        public StiWizardService(string name, string[] texts)
        {
            ServiceName = name;
            this.texts = texts;
        }

        public static List<StiWizardService> Wizards { get; } = new List<StiWizardService>();

        public string ServiceName { get; }

        public object GetWpfImage()
        {
            var page = CreateReport(ServiceName).Pages[0];
            return new Image { Width = 144, Height = 203, Stretch = System.Windows.Media.Stretch.Uniform, Source = Stimulsoft.Report.Viewer.StiWpfViewerControl.ToImageSource(page, 0.18) };
        }

        public StiReport CreateReport(string title)
        {
            var report = new StiReport { ReportName = title };
            var page = new StiPage(report);
            report.Pages.Add(page);
            page.Components.Add(new StiText { Name = "Title", Text = title, Left = 40, Top = 40, Width = 700, Height = 40 });
            for (int i = 0; i < texts.Length; i++)
                page.Components.Add(new StiText { Name = "Text" + (i + 1), Text = texts[i], Left = 40, Top = 100 + i * 30, Width = 700, Height = 24 });
            return report;
        }

        /// <summary>Asks for the title; null when the user cancels.</summary>
        public object Run(Window owner, object parameter)
        {
            var title = new TextBox { Text = ServiceName, Margin = new Thickness(8) };
            var ok = new Button { Content = "OK", IsDefault = true, Margin = new Thickness(8), MinWidth = 75 };
            var panel = new StackPanel();
            panel.Children.Add(title);
            panel.Children.Add(ok);
            var window = new Window { Title = ServiceName, Owner = owner, Content = panel, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            ok.Click += (s, e) => window.DialogResult = true;
            return window.ShowDialog() == true ? CreateReport(title.Text) : null;
        }
    }
}
