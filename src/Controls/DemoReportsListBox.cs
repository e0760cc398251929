/*
 * A ListBox subclass with no members; it behaves exactly like ListBox.
 */
using System.Windows;
using System.Windows.Controls;
namespace Viewer.Controls
{
    public class DemoReportsListBox : ListBox
    {
    }
}
