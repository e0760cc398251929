/*
 * Starts an external designer program for a platform and can then close this application's main
 * window. RunWizardDesigner and RunCustomWizardDesigner build a run parameter and pass it to
 * RunDesigner. RunDesigner resolves the executable, falling back to the Windows designer when the
 * file is missing. It then builds the command line through GetDesignerArgument, which quotes paths
 * with QuotePath, starts the process and brings it to the front. The fixed Allow* flags decide,
 * for each run mode, whether the main window stays open after launch.
 */
using System;
using System.Text;
using Stimulsoft.Base.Design;
using Stimulsoft.Report.Wpf;
using Stimulsoft.Base;
using System.IO;
using System.Diagnostics;
using System.Windows;

namespace Viewer
{
    internal static class StiDesignerLauncher
    {
        public static bool AllowRunWizardInNewDesignerWindow
        {
            get
            {
                return true;
            }
        }

        public static bool AllowOpenRecentInNewDesignerWindow
        {
            get
            {
                return false;
            }
        }

        public static bool AllowOpenInNewDesignerWindow
        {
            get
            {
                return false;
            }
        }

        public static bool AllowNewInNewDesignerWindow
        {
            get
            {
                return true;
            }
        }

        public static bool AllowEditInNewDesignerWindow
        {
            get
            {
                return true;
            }
        }

        internal static bool RunWizardDesigner(StiPlatformType type, StiDesignerType designerType, StiDesignerWizardServiceType wizardType, StiCategoriesData data)
        {
            // The wizard type name is lowercased, so BlankDashboard becomes
            // "-runwizard=blankdashboard".
            string parameter = string.Format("-runwizard={0}", wizardType.ToString().ToLowerInvariant());
            return RunDesigner(type, designerType, null, parameter, StiDesignerRunMode.RunWizard, data);
        }

        internal static bool RunCustomWizardDesigner(StiPlatformType type, StiDesignerType designerType, string path)
        {
            // Open mode maps to AllowOpenInNewDesignerWindow, which is false, so a successful
            // launch closes the main window.
            return RunDesigner(type, designerType, path, "-customwizard", StiDesignerRunMode.Open, null);
        }

        internal static bool RunDesigner(StiPlatformType type, StiDesignerType designerType, string reportPath, string parameter, StiDesignerRunMode mode, StiCategoriesData data)
        {
            try
            {
                //get designer
                var designerMono = designerType == StiDesignerType.Dashboards;
                // Only the Dashboards designer type asks for the alternate executable path through
                // the second argument.
                var path = StiDesignerAppStatus.GetDesignerPath(type, designerMono);

                if (!File.Exists(path))
                {
                    // The platform is reassigned too, so the argument is built with Windows rules:
                    // the path has no "-report" prefix and " -designer" is appended.
                    type = StiPlatformType.Windows;
                    path = StiDesignerAppStatus.GetDesignerPath(type, false);
                }

                string arg = GetDesignerArgument(type, reportPath, parameter, data);

                // If neither executable exists, nothing starts and the method returns false
                // without showing an error.
                if (File.Exists(path))
                {
                    using (var process = Process.Start(path, arg))
                    {
                        // Waits at most 500 ms for the new process to reach input idle before it
                        // is brought forward. Disposing the Process object does not end the
                        // started program.
                        process.WaitForInputIdle(500);
                        StiWindowProcessHelper.BringProcessToFront(process);
                    }

                    if (AllowCloseApplication(mode))
                        CloseApplication();

                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from the process start, is shown to the user and the
                // method returns false.
                StiWpfExceptionProvider.Show(ex);
            }

            return false;
        }

        /// <summary>
        /// Returns the inverse of the mode's flag. A mode not listed here closes the window.
        /// </summary>
        private static bool AllowCloseApplication(StiDesignerRunMode mode)
        {
            switch (mode)
            {
                case StiDesignerRunMode.RunWizard: return !AllowRunWizardInNewDesignerWindow;
                case StiDesignerRunMode.Recent: return !AllowOpenRecentInNewDesignerWindow;
                case StiDesignerRunMode.Open: return !AllowOpenInNewDesignerWindow;
                case StiDesignerRunMode.New: return !AllowNewInNewDesignerWindow;
                case StiDesignerRunMode.Edit: return !AllowEditInNewDesignerWindow;
            }

            return true;
        }

        /// <summary>
        /// Example: Windows, path "C:\My Reports\a.mrt", parameter "-customwizard" and no data
        /// folder give "\"C:\My Reports\a.mrt\" -customwizard -designer". For Java, the path
        /// follows "-report" with no space, for example "-reportC:\a.mrt".
        /// </summary>
        private static string GetDesignerArgument(StiPlatformType type, string reportPath, string parameter, StiCategoriesData data)
        {
            reportPath = QuotePath(reportPath);

            StringBuilder argBuilder = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(reportPath))
            {
                if (type == StiPlatformType.Java)
                    argBuilder = argBuilder.AppendFormat("-report{0}", reportPath);

                else
                    argBuilder = argBuilder.Append(reportPath);
            }  

            if (!string.IsNullOrWhiteSpace(parameter))
                argBuilder = argBuilder.Length > 0
                    ? argBuilder.AppendFormat(" {0}", parameter)
                    : argBuilder.Append(parameter);

            if (type == StiPlatformType.Windows)
                argBuilder = argBuilder.AppendFormat(" -designer");

            string dataFolder = StiFriendlyDataHelper.GetDataFolder(data);
            // A null folder leaves out the "-data=" argument.
            if (dataFolder != null)
                argBuilder = argBuilder.AppendFormat(" -data={0}", QuotePath(dataFolder));

            return argBuilder.ToString();
        }

        public static string QuotePath(string path)
        {
            // Null or blank input is returned unchanged.
            if (string.IsNullOrWhiteSpace(path)) return path;

            //cut trailing backslash
            if (path.EndsWith("\\")) path = path.Remove(path.Length - 1, 1);

            // Paths without spaces stay unquoted.
            if (!path.Contains(" "))
                return path;

            return string.Format("\"{0}\"", path);
        }

        private static void CloseApplication()
        {
            if (Application.Current != null &&
                Application.Current.MainWindow != null)
                Application.Current.MainWindow.Close();
        }
    }
}
