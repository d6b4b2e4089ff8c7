/*
 * Wraps the html fragment in a page with a UTF-8 meta tag and shows it in a WebBrowser centred on
 * its owner.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Ali.Views.ProductDetailsNew
{
    /// <summary>
    /// Shows a detail's html as the buyer sees it.
    /// </summary>
    public class Preveiw : BaseWindow
    {
        public Preveiw(string html)
        {
            Title = "预览";
            Width = 800;
            Height = 700;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var browser = new WebBrowser();
            Content = browser;
            // Navigation waits for Loaded, when the browser is part of the shown window; the
            // charset tag lets non-ASCII text display correctly.
            Loaded += (s, e) => browser.NavigateToString("<html><head><meta charset=\"utf-8\"/></head><body>" + html + "</body></html>");
        }
    }
}
