/*
 * Dialog where the user picks a store type with radio buttons and confirms. Common is selected by
 * default and is accepted at once. Global first shows a ShopeeAuthorizationHint dialog, and the
 * window closes with true only if that hint returns true. Callers read SelectStoreType after the
 * dialog returns.
 */
namespace JSON.GTA.Shopee
{
    using JSON.GTA.API.Contract;
    using JSON.GTA.ControlLibrary;
    using System.Windows;
    using System.Windows.Controls;



    public partial class ShopeeAuthorization : BaseWindow
    {
        public ShopeeAuthorization()
        {
            InitializeComponent();
            this.SelectStoreType = StoreType.Common;
        }

        private void Authorization_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectStoreType == StoreType.GLOBAL)
            {
                ShopeeAuthorizationHint hint = new ShopeeAuthorizationHint();
                var result = hint.ShowDialog();
                // A hint closed without a result gives null here, which also closes this window
                // with false.
                if (result == true)
                {
                    this.DialogResult = true;
                }
                else
                    this.DialogResult = false;
            }
            else
                this.DialogResult = true;
        }

        public StoreType SelectStoreType { get; set; }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Each radio button's Tag must be "Common" or "Global". Any other tag leaves the current
        /// selection unchanged, and a null Tag throws when ToString is called.
        /// </summary>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as RadioButton;
            var storeName = button.Tag.ToString();
            switch (storeName)
            {
                case "Common":
                    this.SelectStoreType = StoreType.Common;
                    break;
                case "Global":
                    this.SelectStoreType = StoreType.GLOBAL;
                    break;
                default:
                    break;
            }
        }
    }
}
