/*
 * At startup, passes any command-line arguments to the designer executable and shuts down if that
 * executable exists; otherwise it sets up demo account data, wizard settings and the Office 2013
 * theme around the normal startup.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using Stimulsoft.Report;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Accounts.Wpf;
using Stimulsoft.Base;
using Stimulsoft.Base.Design;
using Stimulsoft.Report.Wizard;

namespace Viewer
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Returning here skips all setup, because Shutdown has already been requested.
            if (RunDesigner(e)) return;

            StiAccountData.InitDemo(this);
            StiWizardSettings.Init();

            base.OnStartup(e);

            StiThemesHelper.LoadOffice2013Theme(this);
        }

        private bool RunDesigner(StartupEventArgs e)
        {
            if (e.Args.Length == 0) return false;

            string designerPath = StiDesignerAppStatus.GetDesignerPath(GetPlatformSettings(), false);
            if (!File.Exists(designerPath)) return false;

            // Arguments that contain spaces are quoted so they stay whole after being joined, e.g.
            // my report.mrt becomes "my report.mrt".
            Process.Start(designerPath, string.Join(" ", e.Args.Select(arg => arg.Contains(" ") ? string.Format("\"{0}\"", arg) : arg)));
            Shutdown();
            return true;
        }

        private StiPlatformType GetPlatformSettings()
        {
            // The default depends on display scaling; a saved setting read below can replace it.
            var platformType = SystemWinApi.GetSystemScaleID() == SystemScaleID.Normal ? StiPlatformType.Wpf : StiPlatformType.Wpf_Hdpi;

            StiSettings.Load();
            string platformTypeString = StiSettings.GetStr("StimulsoftDesignerApp", "CurrentPlatformType", platformType.ToString());
            if (platformTypeString != null)
                Enum.TryParse(platformTypeString, out platformType);

            return platformType;
        }
    }
}
