/*
 * A Button subclass that adds no members, so only its type differs from Button.
 */
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoOpenWhiteButton : Button
    {
    }
}
