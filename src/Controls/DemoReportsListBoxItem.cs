/*
 * A ListBoxItem subclass with no members; it behaves exactly like ListBoxItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoReportsListBoxItem : ListBoxItem
    {
    }
}
