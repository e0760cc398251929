/*
 * Overrides LoadIcons to build normal, mouse-over and pressed images for a close button from the
 * Viewer assembly's resources. It hands them to the base through BitmapNormal, BitmapMouseOver and
 * BitmapPressed.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stimulsoft.Base;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    public class DemoWindowClose : CloudRibbonWindowButtonBase
    {
        #region Fields
        /// <summary>
        /// These fields are static, so every instance overwrites the same three fields on each
        /// LoadIcons call.
        /// </summary>
        private static BitmapImage sourceNormal;
        private static BitmapImage sourceMouseOver;
        private static BitmapImage sourcePressed;
        #endregion

        #region Methods.override
        protected override void LoadIcons()
        {
            var scale = string.Empty;
            // At any system scale other than 100%, the file name gains an _x2 suffix, so
            // CloseNO.png becomes CloseNO_x2.png.
            if (SystemWinApi.GetSystemScaleID() != SystemScaleID.Scale100) scale = "_x2";

            sourceNormal = new BitmapImage(new Uri(string.Format("/Viewer;component/Images/WindowButtons/CloseNO{0}.png", scale), UriKind.RelativeOrAbsolute));
            sourceMouseOver = new BitmapImage(new Uri(string.Format("/Viewer;component/Images/WindowButtons/CloseMO{0}.png", scale), UriKind.RelativeOrAbsolute));
            sourcePressed = new BitmapImage(new Uri(string.Format("/Viewer;component/Images/WindowButtons/ClosePR{0}.png", scale), UriKind.RelativeOrAbsolute));

            BitmapNormal = sourceNormal;
            BitmapMouseOver = sourceMouseOver;
            BitmapPressed = sourcePressed;
        }
        #endregion
    }
}
