/*
 * Turns an array of captured products into Shopify products and saves them as drafts for one
 * online shop. The constructor converts every captured item at once through ConversionProduct,
 * which builds the title, detail, price, images, up to three variant options and the variant list.
 * Save later converts each product's prices from USD into the shop's currency and passes the
 * product to ProductBLL.SaveDraftBox. Two sets shared across Save calls make sure a product is
 * converted at most once and saved at most once. IsWaiting and WaitMessage raise PropertyChanged
 * for a bound view.
 */
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Shopify.Views
{
    public class CollectASingleViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event; it is null while
        /// nothing is subscribed.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        private OnlineShop currentShop;
        private CaptureProduct[] captureProduct;
        private ShopifyProduct[] shopifyProduct;
        private ProductBLL bll;
        /// <summary>
        /// Products whose prices are already in the shop currency; this keeps a second Save from
        /// converting a converted price again.
        /// </summary>
        private readonly HashSet<ShopifyProduct> convertedProducts = new HashSet<ShopifyProduct>();
        /// <summary>
        /// Products already handed to SaveDraftBox; Save skips these.
        /// </summary>
        private readonly HashSet<ShopifyProduct> savedProducts = new HashSet<ShopifyProduct>();
        public CollectASingleViewModel(OnlineShop currentShop, CaptureProduct[] captureProduct)
        {
            // The business layer object is tied to the shop passed in, and every save goes through
            // it.
            bll = ProductBLL.CreateInstance(currentShop);
            this.currentShop = currentShop;
            this.captureProduct = captureProduct;
            List<ShopifyProduct> shopifyProducts = new List<ShopifyProduct>();
            // Conversion happens here rather than in Save, so shopifyProduct holds one entry per
            // captured item, in the same order.
            foreach (CaptureProduct item in captureProduct)
            {
                shopifyProducts.Add(ConversionProduct(item));
            }
            shopifyProduct = shopifyProducts?.ToArray();
        }
        private ShopifyProduct ConversionProduct(CaptureProduct item)
        {
            ShopifyProduct pt1 = new ShopifyProduct();
            //标题与描述
            pt1.Subject = item.Subject;
            pt1.Detail = item.ProductDeteil;
            // Captured data carries a single price, so the price range starts collapsed to that
            // value.
            pt1.MinPrice = pt1.MaxPrice = item.ProductPrice;
            //图片
            List<ShopifyImage> images = new List<ShopifyImage>();
            if (item.ProductImg != null && item.ProductImg.Length > 0)
            {
                foreach (var i in item.ProductImg)
                {
                    // Each image string is wrapped as it is; a null or empty ProductImg leaves
                    // Images as an empty array.
                    images.Add(new ShopifyImage(i));
                }
            }
            pt1.Images = images?.ToArray();
            //变种
            List<ShopifyVariantInfo> shopifyVariantInfos = new List<ShopifyVariantInfo>();
            {
                // Any filter properties make this a product with specs; otherwise the else branch
                // gives it one plain variant.
                if (item.FilterSkuPropertys != null && item.FilterSkuPropertys?.Count() > 0)
                {
                    pt1.ProudctSpec = ProductSpecStatus.Spec;
                    int l3Count = 0;
                    List<ShopifyVariantOption> options = new List<ShopifyVariantOption>();
                    foreach (var op in item.FilterSkuPropertys)
                    {
                        // Only the first three properties become options; any later ones are
                        // dropped.
                        if (l3Count == 3) break;
                        List<ShopifyVariantOptionValue> optionvalues = new List<ShopifyVariantOptionValue>();
                        // Values are comma separated, and repeats are skipped while first-seen
                        // order is kept, so "Red,Blue,Red" gives Red and Blue.
                        var values = op.PropertyValueName.Split(',');
                        for (int i = 0; i < values.Length; i++)
                        {
                            var Value = values[i];
                            if (optionvalues.FirstOrDefault(o => o.OptionValue == Value) == null)
                            {
                                optionvalues.Add(new ShopifyVariantOptionValue { OptionValue = Value });
                            }
                        }
                        options.Add(new ShopifyVariantOption { OptionName = op.PropertyName, OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(optionvalues) });
                        l3Count++;
                    }
                    pt1.VariantOptions = new ReadOnlyCollection<ShopifyVariantOption>(options);
                    // With fewer than three options, the variants come from PriceSkuList, one per
                    // entry, rather than from the options.
                    if (l3Count < 3)
                    {
                        foreach (var v in item.PriceSkuList)
                        {
                            List<string> Names = new List<string>();
                            if (v.SkuPropertyList != null && v.SkuPropertyList?.Length > 0)
                            {
                                foreach (var value in v.SkuPropertyList)
                                {
                                    Names.Add(value.PropertyValueName);
                                }
                            }
                            // Price is rounded to three decimals, the image comes from the first
                            // SKU property with a non-blank AttrValueImage, and the name joins the
                            // property value names with CRLF.
                            shopifyVariantInfos.Add(new ShopifyVariantInfo
                            {
                                Price = Math.Round(v.Price, 3),
                                Sku = v.StoreCode,
                                Image = new ShopifyImage(v.SkuPropertyList?.FirstOrDefault(o => !string.IsNullOrWhiteSpace(o.AttrValueImage))?.AttrValueImage),
                                VariantName = string.Join("\r\n", Names),
                                InventoryQuantity = 9999
                            });
                        }
                    }
                    else
                    {
                        //要按照属性的顺序进行全排列
                        foreach (var L1 in options[0].OptionValues)
                        {
                            var op1Name = L1.OptionValue;
                            foreach (var L2 in options[1].OptionValues)
                            {
                                var op2Name = L2.OptionValue;
                                foreach (var L3 in options[2].OptionValues)
                                {
                                    var op3Name = L3.OptionValue;
                                    // Each combination is taken in option order, so options with
                                    // 2, 3 and 2 values give 2×3×2 = 12 variants, each at
                                    // ProductPrice with no Sku or image.
                                    shopifyVariantInfos.Add(new ShopifyVariantInfo()
                                    {
                                        Price = item.ProductPrice,
                                        VariantName = string.Join("\r\n", op1Name, op2Name, op3Name),
                                        InventoryQuantity = 9999
                                    });
                                }
                            }
                        }
                    }
                    pt1.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(shopifyVariantInfos);
                }
                else
                {
                    // A product without filter properties gets one variant at the product price,
                    // with the same fixed stock of 9999.
                    shopifyVariantInfos.Add(new ShopifyVariantInfo()
                    {
                        Price = item.ProductPrice,
                        InventoryQuantity = 9999
                    });
                    pt1.ProudctSpec = ProductSpecStatus.Empty;
                    pt1.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(shopifyVariantInfos);
                }
            }
            return pt1;
        }
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // Prices are converted in place, once per product; a repeated Save skips products
            // already saved and does not convert prices again.
            foreach (var item in shopifyProduct)
            {
                if (savedProducts.Contains(item)) continue;
                if (!convertedProducts.Contains(item))
                {
                    //价格换算
                    item.MaxPrice = RateHelper.Current.GetRateConverPrice(item.MaxPrice, "USD", currentShop.ToCurrency(), false).ToRound(2);
                    item.MinPrice = RateHelper.Current.GetRateConverPrice(item.MinPrice, "USD", currentShop.ToCurrency(), false).ToRound(2);
                    // Variant prices are converted only when IsEmptyAndGreaterThanZero holds for
                    // Variants.
                    if (item.Variants.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var i in item.Variants)
                        {
                            i.Price = RateHelper.Current.GetRateConverPrice(i.Price, "USD", currentShop.ToCurrency(), false).ToRound(2);
                            i.ComparePrice = RateHelper.Current.GetRateConverPrice(i.ComparePrice, "USD", currentShop.ToCurrency(), false).ToRound(2);
                        }
                    }
                    // The product is marked before it is saved, so if SaveDraftBox throws, the
                    // product keeps its converted prices and a later Save only retries the save.
                    convertedProducts.Add(item);
                }
                bll.SaveDraftBox(item);
                // The product is added only after SaveDraftBox returns.
                savedProducts.Add(item);
            }
        }
        private bool _isWaiting;
        /// <summary>
        /// 是否在等待
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                // The setter raises PropertyChanged only when the value really changes, so
                // assigning the same value causes no view refresh.
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }
        private string _waitMessage;
        /// <summary>
        /// 等待消息
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                // As with IsWaiting, an unchanged message raises no notification.
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }
        #region INotifyPropertyChanged接口
        /// <summary>
        /// 属性改变事件，用于触发页面刷新（内部事件，外部无需使用）
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        /// <summary>
        /// 属性改变事件绑定方法（内部方法，外部无需使用）
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // A null handler means there are no subscribers, so nothing is raised.
            if (this._propertyChanged != null)
                this._propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
