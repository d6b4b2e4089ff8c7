/*
 * Lets the user import captured products as Jumia drafts. The view model converts every
 * CaptureProduct into a JumiaProduct when the window opens, and OK runs Save off the UI thread
 * through ThreadProxy. DefaultCallBack then clears the waiting state and either shows the error
 * and keeps the window open, or reports success and closes it. Save remembers how many products it
 * has saved and whether the current one's prices are already converted. So pressing OK again after
 * a failure resumes at the failed product without converting its prices twice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Jumia.Views
{ 
    /// <summary>
    /// CollectASingle.xaml 的交互逻辑
    /// </summary>
    public partial class CollectASingle : BaseWindow
    {
        public CollectASingleViewModel _viewModel;
        public CollectASingle(CaptureProduct[] captureProduct, JSON.GTA.Entity.OnlineShop currentShop,CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            InitializeComponent();
            this.DataContext = _viewModel = new CollectASingleViewModel(currentShop, captureProduct);
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The waiting state is set on the UI thread before the background save starts, and the
            // callback clears it whatever the outcome.
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在导入产品";
            ThreadProxy.Execute(_viewModel.Save, DefaultCallBack);
        }
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _viewModel.WaitMessage = string.Empty;
            // A null result ends quietly with the window left open.
            if (result == null)
            {
                return;
            }
            // On error the window stays open, so OK can be pressed again and Save continues from
            // the first unsaved product.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            MessageBoxHelper.ShowMessage("导入成功！");
            this.Close();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// 采集一个产品ViewModel
    /// </summary>
    public class CollectASingleViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for PropertyChanged, raised only through OnPropertyChanged.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        JSON.GTA.Entity.OnlineShop currentShop;
        CaptureProduct[] captureProduct;
        /// <summary>
        /// 采集的产品
        /// </summary>
        Entity.JumiaProduct[] JumiaProduct;
        BLL.ProductBLL bll;
        /// <summary>
        /// _savedCount counts the products Save has stored and is the Skip offset for the next
        /// call. _currentConverted marks that the product at that offset already has converted
        /// prices.
        /// </summary>
        int _savedCount;
        bool _currentConverted;
        /// <summary>
        /// 采集一个产品ViewModel
        /// </summary>
        public CollectASingleViewModel(JSON.GTA.Entity.OnlineShop currentShop, CaptureProduct[] captureProduct)
        {
            bll = BLL.ProductBLL.CreateInstance(currentShop);
            this.currentShop = currentShop;
            this.captureProduct = captureProduct;
            var list = new List<Entity.JumiaProduct>();
            foreach (var item in captureProduct)
            {
                list.Add(ConversionProduct(item));
            }
            JumiaProduct = list?.ToArray();
        }

        /// <summary>
        /// 将CaptureProduct对象转换成JumiaProduct
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private Entity.JumiaProduct ConversionProduct(CaptureProduct item)
        {
            // Copies subject, description and image URLs, and joins the category properties into
            // lines such as "Color：Red", separated by CRLF, for ShortDescription. It then makes
            // one variant per price SKU.
            Entity.JumiaProduct jumiaProduct = new Entity.JumiaProduct();
            jumiaProduct.Subject = item.Subject;
            var list = new List<Entity.JumiaProImage>();
            if (item.ProductImg != null && item.ProductImg.Length > 0)
            {
                foreach (var url in item.ProductImg)
                {
                    //添加产品主图
                    list.Add(new Entity.JumiaProImage(url));
                }
            }

            jumiaProduct.Images = list?.ToArray();//主图
            jumiaProduct.Description = item.ProductDeteil;

            //属性
            var ProAttributesValue = new List<string>();
            // A null or empty property list gives an empty ShortDescription.
            if (item.CagegoryProperty != null)
                if (item.CagegoryProperty?.Length > 0)

                {
                    //验证是否有属性Key value
                    foreach (var p in item.CagegoryProperty)
                    {
                        ProAttributesValue.Add(p.PropertyName + "：" +
                        p.PropertyValueName);//属性名称 +属性值
                    }
                }


            jumiaProduct.ShortDescription = string.Join("\r\n", ProAttributesValue);
            //Sku
            var productSkuS = new List<Entity.JumiaProductVariant>();
            if (item.PriceSkuList != null)
            {
                foreach (var sku in item.PriceSkuList)
                {
                    var ProductSku = new Entity.JumiaProductVariant();
                    // Prices are rounded to two places here, still in USD, and converted to the
                    // shop currency later in Save. Stock is fixed at 9999 for every variant.
                    // Variation joins the SKU's value names with "-", so Red and XL give "Red-XL";
                    // SkuPropertyList must not be null.
                    ProductSku.Price = Math.Round(sku.Price, 2);
                    ProductSku.Quantity = 9999;
                    ProductSku.SellerSku = sku.StoreCode;
                    ProductSku.Variation = string.Join("-", sku.SkuPropertyList.Select(o => o.PropertyValueName));
                    productSkuS.Add(ProductSku);
                }
            }

            // A product with no price SKUs gets an empty variant list, not null.
            jumiaProduct.ProductVariant = new System.Collections.ObjectModel.ReadOnlyCollection<Entity.JumiaProductVariant>(productSkuS);
            return jumiaProduct;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Each price is converted in place once; a later call resumes after the products
            // already saved. A failure in SaveDraftBox stops the loop, leaving earlier
            // products saved.
            foreach (var productInfo in this.JumiaProduct.Skip(_savedCount))
            {
                // Conversion is skipped when the flag shows this product's prices were already
                // converted by an earlier call whose save threw.
                if (productInfo.ProductVariant != null && !_currentConverted)
                {
                    foreach (var sku in productInfo.ProductVariant)
                    {
                        //平台产品价格（美元） -> 平台目标市场货币
                        sku.Price = RateHelper.Current.GetRateConverPrice(sku.Price, "USD", currentShop.ToCurrency(), false).ToRound(2);
                    }
                }


                // The flag is set before saving, so if SaveDraftBox throws it stays true and the
                // retry does not convert the same prices again. It is cleared only after the count
                // has moved past this product.
                _currentConverted = true;
                this.bll.SaveDraftBox(productInfo);
                _savedCount++;
                _currentConverted = false;
            }
        }



        #region 绑定属性
        bool _isWaiting;
        string _waitMessage;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                // Notifies only on a real change, so repeated equal assignments from the callback
                // raise no event.
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }


}
