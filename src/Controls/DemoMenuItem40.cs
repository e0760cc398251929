/*
 * A MenuItem subclass with no members, hidden from the designer toolbox by its attribute.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Stimulsoft.Base;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoMenuItem40 : MenuItem
    {
    }
}
