/*
 * Overrides LoadIcons to set only the normal image of a maximize window button from the Viewer
 * assembly's resources; the mouse-over and pressed images are not set here.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stimulsoft.Base;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoWindowMaximize : CloudRibbonWindowButtonBase
    {
        #region Methods.override
        protected override void LoadIcons()
        {
            var scale = string.Empty;
            // Any system scale other than 100% selects the _x2 file, for example Maximize_x2.png
            // instead of Maximize.png.
            if (SystemWinApi.GetSystemScaleID() != SystemScaleID.Scale100) scale = "_x2";

            BitmapNormal = new BitmapImage(new Uri(string.Format("/Viewer;component/Images/WindowButtons/Maximize{0}.png", scale), UriKind.RelativeOrAbsolute));
        }
        #endregion
    }
}
