/*
 * A MenuItem subclass, hidden from the designer toolbox, that overrides nothing and adds no
 * members.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace Viewer.Controls
{
    [DesignTimeVisible(false)]
    public class DemoMenuItem1_40 : MenuItem
    {
        #region Methods.override
        #endregion
    }
}
