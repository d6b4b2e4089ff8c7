using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The customs code matching dialog of the carrier order windows: for each declared Chinese name it
    /// offers the HS codes of the customs list whose name holds it, and the user picks one. "Don't ask
    /// again" writes false to the platform's IsMatchingCustomsCode.txt, which the windows read.
    /// </summary>
    public class CustomsCodeMatching : InputWindowBase
    {
        readonly CheckBox notRemind;

        public CustomsCodeMatching(string[] productNames, ShopType shopType)
            : base("匹配海关编码")
        {
            var model = new CustomsCodeMatchingViewModels(productNames, shopType);
            DataContext = model;
            foreach (var item in model.Data)
            {
                Panel.Children.Add(new TextBlock { Text = item.ProductNameCn, Margin = new Thickness(0, 0, 0, 4) });
                var box = new ComboBox { ItemsSource = item.HsCodeData, DisplayMemberPath = "Name", Margin = new Thickness(0, 0, 0, 6), MinWidth = 300 };
                box.SelectionChanged += (s, e) => item.SelectedHsCodeData = box.SelectedItem as HsCodeCommonModel;
                box.SelectedIndex = item.HsCodeData.Count > 0 ? 0 : -1;
                Panel.Children.Add(box);
            }
            notRemind = new CheckBox { Content = "不再提醒", Margin = new Thickness(0, 6, 0, 0) };
            Panel.Children.Add(notRemind);
            AddButtons();
        }

        protected override bool Accept()
        {
            if (notRemind.IsChecked == true)
                File.WriteAllText(((CustomsCodeMatchingViewModels)DataContext).ConfigPath, false.ToString());
            return true;
        }

        /// <summary>The names to match and the code chosen for each.</summary>
        public class CustomsCodeMatchingViewModels
        {
            public CustomsCodeMatchingViewModels(string[] productNames, ShopType shopType)
            {
                ConfigPath = Path.Combine(OnlineShop.GetPlatformSettingPath(shopType), "IsMatchingCustomsCode.txt");
                Data = productNames.Where(n => !string.IsNullOrWhiteSpace(n)).Select(n => new CustomsCodeMatchingData
                {
                    ProductNameCn = n,
                    HsCodeData = OnlineHsCodeBLL.OnlineHsCodeData.Where(o => o.Name != null && (o.Name.Contains(n) || n.Contains(o.Name))).ToList()
                }).ToList();
            }

            public string ConfigPath { get; }

            public List<CustomsCodeMatchingData> Data { get; }
        }

        public class CustomsCodeMatchingData
        {
            public string ProductNameCn { get; set; }

            public List<HsCodeCommonModel> HsCodeData { get; set; }

            public HsCodeCommonModel SelectedHsCodeData { get; set; }
        }
    }
}
