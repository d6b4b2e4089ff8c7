/*
 * Edits a list of related products held in the ContactProducts dependency property. Each change
 * builds a fresh ReadOnlyCollection and stores it with SetCurrentValue, so the property always
 * receives a new instance and any binding on it stays in place. Deleting takes the clicked row's
 * item from the button's Tag. Adding opens a product picker for the current shop and turns its
 * selection into MultiProduct entries.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Shopyy.CustomControls
{
    public partial class ContactProductControls : UserControl
    {
        #region - 私有字段及属性 -

        public ContactTypeEnum[] ContactTypeEnums { get; set; }

        #endregion

        #region - 依赖属性 -

        /// <summary>
        /// 控件是否可用
        /// </summary>
        public static readonly DependencyProperty IsEnabledControlsProperty =
            DependencyProperty.Register("IsEnabledControls", typeof(bool), typeof(ContactProductControls), new PropertyMetadata(false));

        /// <summary>
        /// Shoppy的属性
        /// </summary>
        public static readonly DependencyProperty ContactProductProperty = DependencyProperty.Register(
            "ContactProducts",
            typeof(ReadOnlyCollection<ShopyyContactProduct>),
            typeof(ContactProductControls),
            null);

        #endregion

        #region - 公共属性 -

        /// <summary>
        /// Wrapper over IsEnabledControlsProperty, which is registered with a default of false.
        /// </summary>
        public bool IsEnabledControls
        {
            get { return (bool)GetValue(IsEnabledControlsProperty); }
            set { SetValue(IsEnabledControlsProperty, value); }
        }

        public ReadOnlyCollection<ShopyyContactProduct> ContactProducts
        {
            get { return (ReadOnlyCollection<ShopyyContactProduct>)GetValue(ContactProductProperty); }
            set { SetValue(ContactProductProperty, value); }
        }

        #endregion

        #region - 构造函数 -

        public ContactProductControls()
        {
            InitializeComponent();
        }

        #endregion

        #region 按钮事件

        /// <summary>
        /// 删除
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // Copies the current items into a mutable list; when the property is null or empty,
            // the list starts empty and the stored result is an empty collection.
            var values = new List<ShopyyContactProduct>();
            // The delete button carries its row's item in Tag. If Tag is not a
            // ShopyyContactProduct, the cast yields null and Remove leaves the list as it was
            // unless it holds a null.
            var shopifyProduct = ((ImageButton)sender).Tag as ShopyyContactProduct;
            if (ContactProducts != null && ContactProducts.Any()) values.AddRange(ContactProducts);

            values.Remove(shopifyProduct);
            SetCurrentValue(ContactProductProperty, new ReadOnlyCollection<ShopyyContactProduct>(values));
        }
        /// <summary>
        /// 关联商品
        /// </summary>
        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // The feature use is recorded before the dialog opens, so it is counted even if the
            // user cancels.
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_AddContactPro);
            var view = new JSON.GTA.Shopyy.Views.SelectShopyyProduct(AppContext.CurrentShop);
            // Only an explicit true result continues; false or null leaves the current list
            // untouched.
            if (view.ShowDialog() != true)
                return;

            var product = new List<ShopyyContactProduct>();

            foreach (ShopyyProductSimply sky in view.SelectedItems)
            {
                // Each selected product becomes a MultiProduct entry; ProductId.Value throws
                // InvalidOperationException if a selection has no id.
                product.Add(new ShopyyContactProduct()
                {
                    ContactType = ContactTypeEnum.MultiProduct,
                    Image = sky.Image,
                    ProductId = sky.ProductId.Value,
                    ProductName = sky.Subject,
                    StoreSku = sky.StoreCode
                });
            }

            // The dialog's selection replaces the previous list rather than being appended to it,
            // so an empty selection clears it.
            SetCurrentValue(ContactProductProperty, new ReadOnlyCollection<ShopyyContactProduct>(product));
            return;
        }
        #endregion
    }
}
