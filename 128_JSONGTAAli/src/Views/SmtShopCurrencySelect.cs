using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Ali.Views
{
    /// <summary>
    /// Asks which currency a new AliExpress shop's prices are in, when the platform does not say.
    /// </summary>
    public class SmtShopCurrencySelect : InputWindowBase
    {
        private readonly ComboBox _currencies;

        public SmtShopCurrencySelect() : base("选择店铺币种")
        {
            Panel.Children.Add(new TextBlock { Text = "店铺报价币种：" });
            _currencies = new ComboBox { ItemsSource = new[] { "USD", "CNY" }, SelectedIndex = 0, Margin = new Thickness(0, 0, 0, 6) };
            Panel.Children.Add(_currencies);
            AddButtons();
        }

        /// <summary>
        /// The chosen currency code.
        /// </summary>
        public string SelectCurrency { get; private set; }

        protected override bool Accept()
        {
            SelectCurrency = (string)_currencies.SelectedItem;
            return true;
        }
    }
}
