/*
 * Another RibbonMenu32x32 subclass with no added members, hidden from the designer toolbox.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using Stimulsoft.Base;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoMenu40 : RibbonMenu32x32
    {
    }
}
