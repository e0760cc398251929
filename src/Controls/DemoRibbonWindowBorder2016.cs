/*
 * Subclasses CloudRibbonWindowBorder without adding members and hides it from the designer
 * toolbox.
 */
using System.ComponentModel;
using Stimulsoft.Base;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoRibbonWindowBorder2016 : CloudRibbonWindowBorder
    {
    }
}
