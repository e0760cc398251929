/*
 * Turns a templated panel into two captioned content slots, one for platforms and one for themes,
 * stored as dependency properties that a template can bind to. It also raises a plain CloseClick
 * event when the template's close button is clicked. The host sets the four properties and
 * subscribes to CloseClick. The close button is wired only once WPF has applied the template and
 * called OnApplyTemplate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Stimulsoft.Report.Wpf;

namespace Viewer.Controls
{
    public sealed class DemoBottomPanel : Control
    {
        #region Properties
        public object PlatformsContent
        {
            get
            {
                return GetValue(PlatformsContentProperty);
            }
            set
            {
                SetValue(PlatformsContentProperty, value);
            }
        }

        public string PlatformsText
        {
            get
            {
                return (string)GetValue(PlatformsTextProperty);
            }
            set
            {
                SetValue(PlatformsTextProperty, value);
            }
        }

        public object ThemesContent
        {
            get
            {
                return GetValue(ThemesContentProperty);
            }
            set
            {
                SetValue(ThemesContentProperty, value);
            }
        }

        public string ThemesText
        {
            get
            {
                return (string)GetValue(ThemesTextProperty);
            }
            set
            {
                SetValue(ThemesTextProperty, value);
            }
        }

        public static readonly DependencyProperty PlatformsContentProperty = DependencyProperty.Register("PlatformsContent", typeof(object), typeof(DemoBottomPanel));

        public static readonly DependencyProperty PlatformsTextProperty = DependencyProperty.Register("PlatformsText", typeof(string), typeof(DemoBottomPanel));

        public static readonly DependencyProperty ThemesContentProperty = DependencyProperty.Register("ThemesContent", typeof(object), typeof(DemoBottomPanel));

        public static readonly DependencyProperty ThemesTextProperty = DependencyProperty.Register("ThemesText", typeof(string), typeof(DemoBottomPanel));
        #endregion

        #region Events
        public event EventHandler CloseClick;
        #endregion

        #region methods
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // With the as-cast and null check, a template that has no CloudButtonClose named
            // buttonClose does not throw; CloseClick is simply never raised.
            var buttonClose = this.GetTemplateChild("buttonClose") as CloudButtonClose;
            if (buttonClose != null)
            {
                // Removing the handler before adding it keeps exactly one handler attached if the
                // template is applied again to the same button, so one click never raises
                // CloseClick twice.
                buttonClose.Click -= OnCloseClick;
                buttonClose.Click += OnCloseClick;
            }
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // Marking the routed click handled stops it from bubbling further up the element tree.
            // CloseClick is raised only when it has at least one subscriber.
            e.Handled = true;
            if (CloseClick != null)
                CloseClick(this, EventArgs.Empty);
        }
        #endregion
    }
}
