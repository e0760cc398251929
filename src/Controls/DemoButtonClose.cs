/*
 * A Button that picks a white close icon from the Stimulsoft.Report.Wpf Office2013 theme resources
 * in its constructor. It exposes the icon through the BitmapNormal dependency property, so a style
 * or template can bind to it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stimulsoft.Base;
using Stimulsoft.Base.Json;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoButtonClose : Button
    {
        #region Properties
        public BitmapImage BitmapNormal
        {
            get
            {
                return (BitmapImage)GetValue(BitmapNormalProperty);
            }
            set
            {
                SetValue(BitmapNormalProperty, value);
            }
        }

        public static readonly DependencyProperty BitmapNormalProperty = DependencyProperty.Register("BitmapNormal", typeof(BitmapImage), typeof(DemoButtonClose));
        #endregion

        #region Constructors
        public DemoButtonClose()
        {
            var scale = string.Empty;
            // The scale is read once per instance, at construction. A button created at 100% keeps
            // NormalWhite.png unless BitmapNormal is set again, while any other scale gives
            // NormalWhite_x2.png.
            if (SystemWinApi.GetSystemScaleID() != SystemScaleID.Scale100) scale = "_x2";

            BitmapNormal = new BitmapImage(new Uri(string.Format("/Stimulsoft.Report.Wpf;component/Themes/Office2013/Close/NormalWhite{0}.png", scale), UriKind.RelativeOrAbsolute));
        }
        #endregion
    }
}
