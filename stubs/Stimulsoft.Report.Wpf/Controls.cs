/*
 * Stand-in for the reporting library's WPF controls and windows: each is a plain subclass of the
 * WPF control it stands for, with the members the program uses. Also the theme helper (theme
 * dictionaries tagged Office2013Theme, seven colour styles), window placement kept in settings,
 * error display, image and list helpers, and the progress information a report renders with.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Stimulsoft.Base;
using Stimulsoft.Report.Engine;

namespace Stimulsoft.Report.Wpf
{
    public enum StiDesignerWizardServiceType { BlankReport, BlankDashboard, StandardReport, MasterDetailReport, LabelReport, InvoicesReport }

    public class StiWindow : Window
    {
    }

    /// <summary>Draws its border in the theme's accent brush, so a theme choice shows at once.</summary>
    public class CloudRibbonWindow : StiWindow
    {
        public CloudRibbonWindow()
        {
            BorderThickness = new Thickness(0, 4, 0, 0);
            SetResourceReference(BorderBrushProperty, "StiAccentBrush");
        }
    }

    public class CloudRibbonWindowBorder : ContentControl
    {
    }

    /// <summary>A window button showing its normal, mouse-over or pressed picture.</summary>
    public abstract class CloudRibbonWindowButtonBase : Button
    {
        private readonly Image image = new Image { Stretch = Stretch.None };

        protected CloudRibbonWindowButtonBase()
        {
            LoadIcons();
            Content = image;
            UpdateImage();
            MouseEnter += (s, e) => UpdateImage();
            MouseLeave += (s, e) => UpdateImage();
            PreviewMouseLeftButtonDown += (s, e) => image.Source = BitmapPressed ?? BitmapNormal;
            PreviewMouseLeftButtonUp += (s, e) => UpdateImage();
        }

        public ImageSource BitmapNormal { get; set; }
        public ImageSource BitmapMouseOver { get; set; }
        public ImageSource BitmapPressed { get; set; }

        protected abstract void LoadIcons();

        private void UpdateImage()
        {
            image.Source = IsMouseOver && BitmapMouseOver != null ? BitmapMouseOver : BitmapNormal;
        }
    }

    public class CloudButtonClose : Button
    {
        public CloudButtonClose()
        {
            Content = "\u2715";
        }
    }

    public class CloudHorizontalDotSeparator : Separator
    {
    }

    public class RibbonButton : Button
    {
    }

    public class RibbonSmallButton : Button
    {
    }

    public class RibbonMenu32x32 : Menu
    {
    }

    public class RibbonGroupBox2010 : GroupBox
    {
    }

    /// <summary>A button that opens its content in a drop-down; Opened fires as it opens.</summary>
    [System.Windows.Markup.ContentProperty("DropDownContent")]
    public class RibbonTabControlDropDownButton2016 : ToggleButton
    {
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };

        public RibbonTabControlDropDownButton2016()
        {
            popup.PlacementTarget = this;
            popup.Child = new Border { Background = Brushes.White, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };
            popup.Closed += (s, e) => IsChecked = false;
            Checked += (s, e) => { popup.IsOpen = true; Opened?.Invoke(this, new RoutedEventArgs()); };
            Unchecked += (s, e) => popup.IsOpen = false;
        }

        public event RoutedEventHandler Opened;

        public object Header
        {
            get { return Content; }
            set { Content = value; }
        }

        public UIElement DropDownContent
        {
            get { return ((Border)popup.Child).Child; }
            set { ((Border)popup.Child).Child = value; }
        }
    }

    /// <summary>A busy indicator, shown while IsActive.</summary>
    public class ProgressWhiteControl : ProgressBar
    {
        public ProgressWhiteControl()
        {
            IsIndeterminate = true;
            Height = 4;
            VerticalAlignment = VerticalAlignment.Top;
            Visibility = Visibility.Collapsed;
        }

        public bool IsActive
        {
            get { return Visibility == Visibility.Visible; }
            set { Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }
    }

    public class ProgressWithoutDelayControl : ProgressWhiteControl
    {
    }

    public class StiCloudProgressControl : ProgressWhiteControl
    {
    }

    /// <summary>Shows a report's rendering progress on its control.</summary>
    public class StiCloudProgressInformation : IStiProgressInformation
    {
        public StiCloudProgressInformation(StiCloudProgressControl control)
        {
            Control = control;
        }

        public StiCloudProgressControl Control { get; }
    }

    public class ErrorMessageControl : TextBlock
    {
        public ErrorMessageControl()
        {
            Foreground = Brushes.Red;
            TextWrapping = TextWrapping.Wrap;
        }
    }

    public class DesignerEmptyTabControl : TabControl
    {
    }

    public class DesignerEmptyTabItem : TabItem
    {
        public DesignerEmptyTabItem()
        {
            Visibility = Visibility.Collapsed;
        }
    }

    public static class StiWpfExceptionProvider
    {
        public static void Show(Exception exception, Window owner = null, bool showDetails = true)
        {
            var text = showDetails ? exception.ToString() : exception.Message;
            if (owner != null) MessageBox.Show(owner, text, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            else MessageBox.Show(text, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    public static class StiWpfHelper
    {
        /// <summary>Scrolls the list so the item stands in the middle of its view.</summary>
        public static void ScrollToCenterOfView(this ItemsControl list, object item)
        {
            var container = list.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement ?? item as FrameworkElement;
            if (container == null) return;
            container.BringIntoView(new Rect(0, -list.ActualHeight / 2 + container.ActualHeight / 2, container.ActualWidth, list.ActualHeight));
        }
    }

    /// <summary>Window placement kept in settings, section StiWindowState, keys NAME.Left/Top/Width/Height/Maximized.</summary>
    public static class StiWindowHelper
    {
        public static void LoadStateWindow(Window window, System.Drawing.Size defaultSize, bool center, bool allowMaximized)
        {
            StiSettings.Load();
            var name = window.GetType().Name;
            window.Width = StiSettings.GetInt("StiWindowState", name + ".Width", defaultSize.Width);
            window.Height = StiSettings.GetInt("StiWindowState", name + ".Height", defaultSize.Height);
            var left = StiSettings.GetStr("StiWindowState", name + ".Left", null);
            if (left == null && center) window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            else if (left != null)
            {
                window.Left = int.Parse(left);
                window.Top = StiSettings.GetInt("StiWindowState", name + ".Top", 0);
            }
            if (allowMaximized && StiSettings.GetBool("StiWindowState", name + ".Maximized", false))
                window.WindowState = WindowState.Maximized;
        }

        public static void SaveStateWindow(Window window, System.Drawing.Size defaultSize, bool allowMaximized)
        {
            StiSettings.Load();
            var name = window.GetType().Name;
            var bounds = window.WindowState == WindowState.Normal ? new Rect(window.Left, window.Top, window.Width, window.Height) : window.RestoreBounds;
            if (bounds.IsEmpty) bounds = new Rect(0, 0, defaultSize.Width, defaultSize.Height);
            StiSettings.Set("StiWindowState", name + ".Left", (int)bounds.Left);
            StiSettings.Set("StiWindowState", name + ".Top", (int)bounds.Top);
            StiSettings.Set("StiWindowState", name + ".Width", (int)bounds.Width);
            StiSettings.Set("StiWindowState", name + ".Height", (int)bounds.Height);
            StiSettings.Set("StiWindowState", name + ".Maximized", allowMaximized && window.WindowState == WindowState.Maximized);
            StiSettings.Save();
        }

        public static Window FindWindow(DependencyObject element)
        {
            return Window.GetWindow(element);
        }
    }

    public enum StiOffice2013ThemeStyle { Blue, Carmin, Green, Orange, Purple, Teal, Violet }

    public enum StiOffice2013Theme { White, LightGray, DarkGray }

    /// <summary>
    /// Loads the theme: a dictionary tagged Office2013Theme whose brushes follow the current colour
    /// style, kept in settings (StiThemes/Office2013Style).
    /// </summary>
    public static class StiThemesHelper
    {
        public class StiResourceDictionary : ResourceDictionary
        {
            public string Tag { get; set; }
        }

        private static readonly Color[] colors =
        {
            Color.FromRgb(0x2B, 0x57, 0x9A), Color.FromRgb(0xA4, 0x37, 0x3A), Color.FromRgb(0x21, 0x73, 0x46),
            Color.FromRgb(0xD2, 0x47, 0x26), Color.FromRgb(0x80, 0x39, 0x7B), Color.FromRgb(0x07, 0x75, 0x68), Color.FromRgb(0x68, 0x21, 0x7A)
        };

        public static bool SkipLoadingThemeForControls { get; set; }
        public static StiOffice2013Theme CurrentOffice2013Theme { get; private set; }

        public static StiOffice2013ThemeStyle CurrentOffice2013Style
        {
            get
            {
                StiSettings.Load();
                StiOffice2013ThemeStyle style;
                return Enum.TryParse(StiSettings.GetStr("StiThemes", "Office2013Style", null), out style) ? style : StiOffice2013ThemeStyle.Blue;
            }
        }

        public static void SetOffice2013ThemeInfo(StiOffice2013Theme theme, StiOffice2013ThemeStyle style)
        {
            CurrentOffice2013Theme = theme;
            StiSettings.Load();
            StiSettings.Set("StiThemes", "Office2013Style", style);
            StiSettings.Save();
        }

        /// <summary>
        /// Only the colour style chooses the brushes here: the White, LightGray or DarkGray theme
        /// passed to SetOffice2013ThemeInfo is kept in CurrentOffice2013Theme but changes nothing
        /// in this stub, whereas in the library the theme also sets the background shades.
        /// </summary>
        private static StiResourceDictionary CreateTheme()
        {
            var accent = colors[(int)CurrentOffice2013Style];
            var dictionary = new StiResourceDictionary { Tag = "Office2013Theme" };
            dictionary["StiAccentBrush"] = new SolidColorBrush(accent);
            dictionary["StiAccentColor"] = accent;
            return dictionary;
        }

        public static void LoadOffice2013Theme(Application application)
        {
            LoadTheme(application);
        }

        public static void LoadTheme(Application application)
        {
            application.Resources.MergedDictionaries.Add(CreateTheme());
        }

        public static void LoadTheme(Window window)
        {
            window.Resources.MergedDictionaries.Add(CreateTheme());
        }
    }
}

namespace Stimulsoft.Report.Wpf.Events
{
    public class StiReportOpenedInViewerEventArgs : EventArgs
    {
        public StiReportOpenedInViewerEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public delegate void StiReportOpenedInViewerEventHandler(object sender, StiReportOpenedInViewerEventArgs e);
}
