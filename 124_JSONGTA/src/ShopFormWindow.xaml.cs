using System;
using System.Windows;
using JSON.GTA.API.Contract;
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
        private readonly ShopType _shopType;
        private readonly Func<bool> _ok;

        public ShopFormWindow(IShopContrller controller, ShopType shopType, object template, Func<bool> ok)
        {
            InitializeComponent();
            _controller = controller;
            _shopType = shopType;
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
                // A controller that reports its outcome as the message (TikTok's page, Lazada's sites) gets its page opened.
                var page = ShopForm.PageFor(_shopType, ex.Message);
                if (page != null)
                    Utilities.WebUtility.OpenUrl(page);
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
        public static void AddShop(ShopType shopType, IShopContrller controller)
        {
            new ShopFormWindow(controller, shopType, controller.CreateAddShopDataTemplate(), () => ShopForm.Add(controller.AddV2, controller.Add)).ShowDialog();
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
                e.Result = ShopForm.Login(controller.Login, e.Shop);
                return;
            }
            Application.Current.Dispatcher.Invoke(() =>
            {
                var window = new ShopFormWindow(controller, e.Shop.ShopType, controller.CreateLoginDataTemplate(e), () => controller.Login(e));
                e.Result = window.ShowDialog() == true;
            });
            if (e.Result)
            {
                ApiClient.GetShopClient().AddShop(e.Shop);
            }
        }
    }
}
