using System.Linq;
using System.Windows.Controls;
using JSON.GTA.BLL;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Edits each shop's EU tax (IOSS/VAT) number, which carriers declare for EU orders.
    /// </summary>
    public class EUVTATaxManager : InputWindowBase
    {
        readonly (long ShopId, TextBox Box)[] taxes;

        public EUVTATaxManager()
            : base("欧盟税号设置")
        {
            var setting = SettingBLL.CreateInstance();
            taxes = AppContext.AssociatedShops
                .Select(shop => (shop.ShopId, AddTextBox(shop.ShopName + "：", setting.GetTax(shop.ShopId), false)))
                .ToArray();
            AddButtons();
        }

        protected override bool Accept()
        {
            var setting = SettingBLL.CreateInstance();
            foreach (var tax in taxes)
            {
                setting.SaveTax(tax.ShopId, tax.Box.Text.Trim());
            }
            return true;
        }
    }
}
