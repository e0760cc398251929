/*
 * A RadioButton that carries two untyped extra values, ContentNO and ContentCH, as dependency
 * properties that styles, templates or bindings can use next to Content. Both default to null and
 * have no change callbacks, and nothing in this class reads them, so setting either one only
 * stores the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoButtonApp : RadioButton
    {
        #region Properties
        public object ContentNO
        {
            get
            {
                return GetValue(ContentNOProperty);
            }
            set
            {
                SetValue(ContentNOProperty, value);
            }
        }

        public object ContentCH
        {
            get
            {
                return GetValue(ContentCHProperty);
            }
            set
            {
                SetValue(ContentCHProperty, value);
            }
        }

        public static readonly DependencyProperty ContentNOProperty = DependencyProperty.Register("ContentNO", typeof(object), typeof(DemoButtonApp));

        public static readonly DependencyProperty ContentCHProperty = DependencyProperty.Register("ContentCH", typeof(object), typeof(DemoButtonApp));
        #endregion

        #region Constructors
        #endregion
    }
}
