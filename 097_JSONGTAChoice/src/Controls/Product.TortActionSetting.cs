/*
 * A dialog that lists every TortActionType value in a combo box and preselects the shop's current
 * choice. On OK, it writes the chosen value into the shop's ChoiceShopSetting and saves the
 * settings through AccountBLL.
 */
using System;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Controls
{
    public partial class Product
    {
        /// <summary>
        /// What a save or publish does with prohibited words found in a product of the shop (the
        /// shop setting's SelectTortActionType), kept with the shop's settings.
        /// </summary>
        public class TortActionSetting : InputWindowBase
        {
            private readonly OnlineShop _shop;
            private readonly ComboBox _type = new ComboBox { MinWidth = 200 };

            public TortActionSetting(OnlineShop shop)
                : base("违禁词处理设置")
            {
                _shop = shop;
                _type.ItemsSource = Enum.GetValues(typeof(TortActionType));
                // When the shop's Setting is not a ChoiceShopSetting, this yields null and nothing
                // is preselected.
                _type.SelectedItem = (shop.Setting as ChoiceShopSetting)?.SelectTortActionType;
                Panel.Children.Add(_type);
                AddButtons();
            }

            protected override bool Accept()
            {
                var setting = _shop.Setting as ChoiceShopSetting;
                // OK is refused when the shop has no ChoiceShopSetting or no value is selected.
                if (setting == null || !(_type.SelectedItem is TortActionType))
                    return false;
                // The shared setting object is changed before saving, so the new value is already
                // in memory when UpdateShopForSetting runs.
                setting.SelectTortActionType = (TortActionType)_type.SelectedItem;
                if (!new AccountBLL().UpdateShopForSetting(_shop, setting))
                {
                    MessageBoxHelper.ShowMessage("保存网店设置失败。");
                    return false;
                }
                return true;
            }
        }
    }
}
