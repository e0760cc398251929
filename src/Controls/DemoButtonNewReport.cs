/*
 * A Button subclass whose property and constructor regions are empty, so it adds nothing.
 */
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoButtonNewReport : Button
    {
        #region Properties
        #endregion

        #region Constructors
        #endregion
    }
}
