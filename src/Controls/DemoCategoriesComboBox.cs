/*
 * A ComboBox subclass with no added members; it behaves exactly like ComboBox.
 */
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoCategoriesComboBox : ComboBox
    {
        #region Custom Methods
        #endregion
    }
}
