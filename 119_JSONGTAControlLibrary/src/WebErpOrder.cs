using System;
using System.Windows.Controls;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The ERP orders page of a shop's menu: the vendor's web ERP order list (whose data the ERP
    /// entities of part 017 describe), opened in the page for the signed-in account from the
    /// account server's address (apiUri).
    /// </summary>
    public class WebErpOrder : Page
    {
        public WebErpOrder()
        {
            Title = "ERP订单";
            var browser = new WebBrowser();
            Content = browser;
            Loaded += (s, e) =>
            {
                var apiUri = Utilities.WebUtility.GetApiUri();
                if (!string.IsNullOrWhiteSpace(apiUri))
                    browser.Navigate(new Uri(new Uri(apiUri), "erp/order?memberId=" + AppContext.AccountId));
            };
        }
    }
}
