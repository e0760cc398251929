/*
 * A list box item with a pin flag, IsPin. Every change to the flag is re-raised as a plain
 * IsPinChanged event on the item, so code holding the item can react without watching the
 * dependency property.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoReportsListBoxItem2 : ListBoxItem
    {
        #region Properties
        public bool IsPin
        {
            get
            {
                return (bool)GetValue(IsPinProperty);
            }
            set
            {
                SetValue(IsPinProperty, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This is static because property metadata takes a static callback. The cast holds because
        /// the property is registered with this type as owner.
        /// </summary>
        public static void OnIsPinChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (DemoReportsListBoxItem2)d;
            if (item.IsPinChanged != null)
                item.IsPinChanged(item, EventArgs.Empty);
        }
        #endregion

        #region Events
        public event EventHandler IsPinChanged;
        #endregion

        #region Constructors
        public DemoReportsListBoxItem2()
        {
        }
        #endregion

        #region static
        /// <summary>
        /// IsPin defaults to false, and the metadata routes each change to OnIsPinChanged. WPF
        /// calls the callback only when the value actually changes, so setting true twice raises
        /// the event once.
        /// </summary>
        public static readonly DependencyProperty IsPinProperty = DependencyProperty.Register("IsPin", typeof(bool), typeof(DemoReportsListBoxItem2), new PropertyMetadata(false, OnIsPinChanged));
        #endregion
    }
}
