/*
 * Dialog that renames one shop. It fills the box with the current name, looked up by id in
 * ShopBLL.ShopInfos. Save sends the trimmed name through UpdateShopName on ThreadProxy and closes
 * with DialogResult true only when the call returns true.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.IM.BLL;
using JSON.GTA.Utilities;
using System.Linq;
using System.Windows;

namespace JSON.GTA.IM.View
{
    /// <summary>
    /// EditShopName.xaml 的交互逻辑
    /// </summary>
    public partial class EditShopName : BaseWindow
    {
        private readonly ShopBLL _shopBLL;
        private readonly int _shopId;

        public EditShopName(int shopId)
        {
            InitializeComponent();
            _shopId = shopId;
            _shopBLL = ShopBLL.CreateInstance();
            // Null-conditionals: if ShopInfos is null or holds no shop with this id, the box
            // starts empty.
            txtShopName.Text = _shopBLL.ShopInfos?.FirstOrDefault(s => s.ShopId == shopId)?.ShopName;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            string name = txtShopName.Text.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                MessageBoxHelper.ShowMessage("请输入店铺名称！");
                return;
            }
            progressBar.IsShow = true;
            ThreadProxy.Execute(() =>
            {
                // The id fixed at construction is used, so the dialog always renames the shop it
                // was opened for.
                return _shopBLL.UpdateShopName(_shopId, name);
            }, result =>
            {
                progressBar.IsShow = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                // A false or non-boolean result keeps the dialog open without a message.
                if (result.Result as bool? == true)
                {
                    MessageBoxHelper.ShowMessage("修改成功！");
                    DialogResult = true;
                }
            });
        }
    }
}
