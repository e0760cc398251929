using System;
using System.Windows.Forms;

namespace Viewer
{
    /// <summary>
    /// Starts the viewer window in the language saved by its last run.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Stimulsoft.Report.StiOptions.Localization.LoadDefault();
            Application.Run(new StiViewerForm());
        }
    }
}
