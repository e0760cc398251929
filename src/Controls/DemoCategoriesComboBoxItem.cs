/*
 * A ComboBoxItem subclass whose body holds only an empty region, so it adds no behaviour.
 */
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoCategoriesComboBoxItem : ComboBoxItem
    {
        #region Custom Methods
        #endregion
    }
}
