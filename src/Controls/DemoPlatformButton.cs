/*
 * A sealed RadioButton subclass that adds no members, so selection behaves exactly as
 * RadioButton's does.
 */
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public sealed class DemoPlatformButton : RadioButton
    {
    }
}
