/*
 * Subclasses RibbonMenu32x32 without adding members and hides it from the designer toolbox.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoStarRunMenu : RibbonMenu32x32
    {
    }
}
