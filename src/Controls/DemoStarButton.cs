/*
 * A CheckBox subclass that adds no members; its checked state works exactly as CheckBox's does.
 */
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoStarButton : CheckBox
    {
    }
}
