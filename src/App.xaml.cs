/*
 * Chooses at startup between two paths. If arguments are given and a designer exists, they are
 * forwarded and the app exits; otherwise the account, wizards and theme are set up, the start
 * window is shown modally, and the app shuts down after it closes.
 */
using System;
using System.Linq;
using System.Windows;

namespace Viewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // Explicit shutdown keeps the app alive until Shutdown is called, whichever windows
            // open or close before then.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            if (this.RunDesigner(e))
                return;

            Stimulsoft.Accounts.Wpf.StiAccountData.InitDemo(this);
            Stimulsoft.Base.Wizards.StiWizardSettings.Init();

            base.OnStartup(e); //do not remove

            Stimulsoft.Report.Wpf.StiThemesHelper.LoadOffice2013Theme(this);

            new StiMainWindow().ShowDialog();
            this.Shutdown();
        }

        /// <summary>
        /// Arguments containing spaces are wrapped in quotes and all are joined with spaces: [C:\a
        /// b.mrt, -x] becomes the quoted path followed by " -x". Returns false when there are no
        /// arguments or no designer.
        /// </summary>
        private bool RunDesigner(StartupEventArgs e)
        {
            if (e.Args.Length == 0)
            {
                return false;
            }

            string path = Stimulsoft.Base.Design.StiDesignerAppStatus.GetDesignerPath(this.GetPlatformSettings());

            if (!System.IO.File.Exists(path))
            {
                return false;
            }

            System.Diagnostics.Process.Start(path, string.Join(" ", e.Args.Select(arg => arg.Contains(" ") ? string.Format("\"{0}\"", arg) : arg)));            
            this.Shutdown();

            return true;
        }

        /// <summary>
        /// Starts from Framework at 100% scale and Mono at other scales, then parses the saved
        /// CurrentPlatformType setting, with that choice as its fallback.
        /// </summary>
        private Stimulsoft.Base.Design.StiPlatformType GetPlatformSettings()
        {
            Stimulsoft.Base.Design.StiPlatformType defaultType =
                Stimulsoft.Base.SystemWinApi.GetSystemScaleID() == Stimulsoft.Base.SystemScaleID.Scale100
                ? Stimulsoft.Base.Design.StiPlatformType.Framework
                : Stimulsoft.Base.Design.StiPlatformType.Mono;

            Stimulsoft.Report.StiSettings.Load();

            string platformStr = Stimulsoft.Report.StiSettings.GetStr("StimulsoftDesignerApp", "CurrentPlatformType", defaultType.ToString());

            if (platformStr != null)
            {
                Enum.TryParse(platformStr, out defaultType);
            }

            return defaultType;
        }
    }
}
