/*
 * A RadioButton that carries two extra untyped values, ContentNO and ContentCH, as dependency
 * properties that styles, templates and bindings can use alongside Content. Neither property has a
 * default value or a change callback, so both start as null. Setting either one only stores the
 * value, and nothing in this class reads them.
 */
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoRadioButton : RadioButton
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

        public static readonly DependencyProperty ContentNOProperty = DependencyProperty.Register("ContentNO", typeof(object), typeof(DemoRadioButton));

        public static readonly DependencyProperty ContentCHProperty = DependencyProperty.Register("ContentCH", typeof(object), typeof(DemoRadioButton));
        #endregion

        #region Constructors
        #endregion
    }
}
