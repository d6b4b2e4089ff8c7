using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// A platform controller's form, adding a shop or logging one in again: its data template shown
    /// over the controller, its Authorize offered, and the form's work done on OK.
    /// </summary>
    public partial class ShopFormWindow : BaseWindow
    {
        private readonly IShopContrller _controller;
        private readonly Func<bool> _ok;

        public ShopFormWindow(IShopContrller controller, object template, Func<bool> ok)
        {
            InitializeComponent();
            _controller = controller;
            _ok = ok;
            form.ContentTemplate = template as DataTemplate;
            form.Content = controller;
        }

        private void Authorize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _controller.Authorize();
            }
            catch (Exception ex)
            {
                // A controller that hands its authorisation page over as the message (TikTok) gets it opened.
                if (Uri.IsWellFormedUriString(ex.Message, UriKind.Absolute))
                    Utilities.WebUtility.OpenUrl(ex.Message);
                else
                    MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_ok())
                {
                    DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Adds the platform's shops through its controller; the account server keeps them for the next sign-in.
        /// </summary>
        public static void AddShop(IShopContrller controller)
        {
            new ShopFormWindow(controller, controller.CreateAddShopDataTemplate(), () => Keep(Add(controller))).ShowDialog();
        }

        private static List<OnlineShop> Add(IShopContrller controller)
        {
            List<OnlineShop> shops = null;
            try
            {
                shops = controller.AddV2();
            }
            catch (NotImplementedException)
            {
            }
            catch (NotSupportedException)
            {
            }
            if (shops == null || shops.Count == 0)
            {
                var shop = controller.Add();
                shops = shop == null ? new List<OnlineShop>() : new List<OnlineShop> { shop };
            }
            return shops;
        }

        private static bool Keep(List<OnlineShop> shops)
        {
            foreach (var shop in shops)
            {
                var kept = ApiClient.GetShopClient().AddShop(shop);
                ShopControllers.Attach(kept);
                var known = AppContext.AssociatedShops.FirstOrDefault(s => s.ShopType == kept.ShopType && s.ShopIdentity == kept.ShopIdentity);
                if (known != null)
                {
                    AppContext.AssociatedShops.Remove(known);
                }
                AppContext.AssociatedShops.AddForThread(kept);
            }
            return shops.Count > 0;
        }

        /// <summary>
        /// OnlineShop.RequireLogin: the shop's controller logs it in again, with its login form unless no window is asked.
        /// </summary>
        public static void OnRequireLogin(object sender, RequireLoginEventArgs e)
        {
            var controller = e.Shop.Contrller ?? ShopControllers.For(e.Shop.ShopType);
            if (controller == null)
            {
                return;
            }
            if (!e.ShowWindow)
            {
                e.Result = controller.Login(e.Shop);
                return;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = new ShopFormWindow(controller, controller.CreateLoginDataTemplate(e), () => controller.Login(e));
                e.Result = window.ShowDialog() == true;
            });
            if (e.Result)
            {
                ApiClient.GetShopClient().AddShop(e.Shop);
            }
        }
    }
}
