/*
 * Stand-in for the designer client's parts the program uses: the blank-report wizard service and
 * its designer control, the report-check viewer window and the scaled-image helper. The designer
 * itself is an outside program; the wizard services only hand it a new report.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stimulsoft.Base;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report;
using Stimulsoft.Report.Check;
using Stimulsoft.Report.Wpf;

namespace Stimulsoft.Client.Designer
{
    public class StiCloudDesignerControl : UserControl
    {
        public StiReport Report { get; set; }
    }
}

namespace Stimulsoft.Client.Designer.Services
{
    public abstract class StiWizardService
    {
        public abstract string ServiceName { get; }
        public abstract string ImagePath { get; }
        public abstract string ImagePath_x2 { get; }
        public abstract StiDesignerWizardServiceType ServiceType { get; }
        public abstract void InvokeWizard(StiCloudDesignerControl designerControl);
    }

    public sealed class StiBlankReportWizardService : StiWizardService
    {
        public override string ServiceName => StiLocalization.Get("Wizards", "BlankReport");
        public override string ImagePath => @"/Stimulsoft.Client.Designer;component/Images/Wizards/BlankReport.png";
        public override string ImagePath_x2 => @"/Stimulsoft.Client.Designer;component/Images/Wizards/BlankReport_x2.png";
        public override StiDesignerWizardServiceType ServiceType => StiDesignerWizardServiceType.BlankReport;

        public override void InvokeWizard(StiCloudDesignerControl designerControl)
        {
            designerControl.Report = new StiReport();
        }
    }
}

namespace Stimulsoft.Client.Designer.Check
{
    /// <summary>Lists the results of the report's checks.</summary>
    public class StiChecksViewerWindow : Window
    {
        public StiChecksViewerWindow(StiReport report)
        {
            var helper = new StiCheckHelper();
            helper.BuildChecks(report);
            Title = StiLocalization.Get("Report", "Errors");
            Width = 500;
            Height = 300;
            Content = new ListBox { ItemsSource = helper.Messages };
        }
    }
}

namespace Stimulsoft.Client.Designer.Helpers
{
    public static class StiImageHelper
    {
        /// <summary>Shows NAME.png of this assembly (NAME_x2.png above 100 % scale) at the size.</summary>
        public static void SetScaleImage(this Image image, string name, double width, double height)
        {
            var scale = SystemWinApi.GetSystemScaleID() == SystemScaleID.Scale100 ? string.Empty : "_x2";
            image.Width = width;
            image.Height = height;
            image.Source = new BitmapImage(new Uri(string.Format("/Stimulsoft.Client.Designer;component/{0}{1}.png", name, scale), UriKind.RelativeOrAbsolute));
        }
    }
}
