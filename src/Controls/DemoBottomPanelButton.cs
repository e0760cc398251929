/*
 * A sealed CheckBox subclass with no members, so it toggles exactly like CheckBox.
 */
using System.Windows.Controls;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    public sealed class DemoBottomPanelButton : CheckBox
    {
    }
}
