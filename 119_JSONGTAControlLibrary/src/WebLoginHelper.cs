using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA
{
    /// <summary>
    /// Signs in on a site's sign-in page in a browser window and gives back the page's cookies.
    /// </summary>
    public static class WebLoginHelper
    {
        /// <summary>
        /// The cookies after the user signed in and closed the window; empty when none were set.
        /// </summary>
        public static string Login(string uri)
        {
            var browser = new WebBrowser();
            var window = new BaseWindow { Title = "登录", Width = 900, Height = 640, Content = browser, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            var cookies = string.Empty;
            browser.LoadCompleted += (s, e) => cookies = (string)((dynamic)browser.Document).cookie ?? string.Empty;
            browser.Navigate(new Uri(uri));
            window.ShowDialog();
            return cookies;
        }
    }
}
