/*
 * A content control with a caption, PlatformText, and an open flag kept in a plain field rather
 * than a dependency property. Each click on the template's PART_BtnClose button flips the flag and
 * then raises IsOpenChanged, so listeners read IsOpen after the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Viewer.Controls
{
    public class DemoPanelApps : ContentControl
    {
        #region Properties
        public string PlatformText
        {
            get
            {
                return (string)GetValue(PlatformTextProperty);
            }
            set
            {
                SetValue(PlatformTextProperty, value);
            }
        }

        /// <summary>
        /// The flag starts false and only OnCloseClick changes it. Nothing outside the class can
        /// set it, and listeners learn of changes only through IsOpenChanged.
        /// </summary>
        private bool isOpen;

        public bool IsOpen 
        { 
            get 
            {
                return isOpen; 
            } 
        }

        public static readonly DependencyProperty PlatformTextProperty = DependencyProperty.Register("PlatformText", typeof(string), typeof(DemoPanelApps));
        #endregion

        #region Events
        public event EventHandler IsOpenChanged;
        #endregion

        #region Methods
        /// <summary>
        /// The template must provide a Button named PART_BtnClose for clicks to reach OnCloseClick.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            (this.GetTemplateChild("PART_BtnClose") as Button).Click += OnCloseClick;
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // The flag toggles instead of being set, so the first click turns false into true and
            // the second turns it back to false; the event fires on every click.
            isOpen = !isOpen;
            if (IsOpenChanged != null)
                IsOpenChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
