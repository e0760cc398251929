/*
 * Stand-in for the sign-in/account service, an outside service not rebuilt here: the demo
 * account is a guest that is never signed in, and the menu control only says so.
 */
using System.Windows;
using System.Windows.Controls;

namespace Stimulsoft.Accounts.Wpf
{
    public static class StiAccountData
    {
        public static bool IsSignedIn { get; private set; }

        public static void InitDemo(Application application)
        {
            IsSignedIn = false;
        }
    }

    public class StiLoginMenuControl : UserControl
    {
        private readonly TextBlock label = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(6, 0, 6, 0) };

        public StiLoginMenuControl()
        {
            Content = label;
            Localize();
        }

        public void Localize()
        {
            label.Text = StiAccountData.IsSignedIn ? string.Empty : "Guest";
        }
    }
}
