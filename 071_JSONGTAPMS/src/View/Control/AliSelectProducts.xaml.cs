/*
 * Copies products picked in one Aliexpress shop into a target shop as new local products. Setting
 * AliShop, with TargetShop already set, loads that shop's product-selection page into mainFrame.
 * Save asks that page for the selected items in detail, and its callback stores them in
 * SelectedItems. It then runs GetData through ThreadProxy with AliShop as source and TargetShop as
 * target, and GetDataCallbcak reports the outcome. GetData rewrites each product's details and
 * shop-bound fields, saves it locally, and queues an image upload and a source-to-target relation
 * record. The waiting overlay is shown for each phase and hidden by the matching callback or by
 * ContentRendered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.BLL;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System.Text.RegularExpressions;

namespace JSON.GTA.PMS.View.Control
{
    /// <summary>
    /// AliSelectProducts.xaml 的交互逻辑
    /// </summary>
    public partial class AliSelectProducts : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Destination shop for the import, passed to GetData as targetShop; it has no change
        /// callback, so it must be set before AliShop.
        /// </summary>
        public static readonly DependencyProperty TargetShopProperty = DependencyProperty.Register("TargetShop",
            typeof(OnlineShop), 
            typeof(AliSelectProducts),
            new PropertyMetadata(null));

        public OnlineShop TargetShop
        {
            get
            {
                return (OnlineShop)base.GetValue(TargetShopProperty);
            }
            set
            {
                base.SetValue(TargetShopProperty, value);
            }
        }

        /// <summary>
        /// Despite the field name, this registers the AliShop property; every change of it runs
        /// OnSelectedLocalIdChanged, which reloads the selection frame.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("AliShop",
            typeof(OnlineShop),
            typeof(AliSelectProducts),
            new PropertyMetadata(OnSelectedLocalIdChanged));

        public OnlineShop AliShop
        {
            get
            {
                return (OnlineShop)base.GetValue(ItemsSourceProperty);
            }
            set
            {
                base.SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Only navigates when both shops are Aliexpress; any other pairing leaves the frame
        /// showing whatever it had before.
        /// </summary>
        private static void OnSelectedLocalIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AliSelectProducts aliSelectProducts = d as AliSelectProducts;
            if (aliSelectProducts != null)
            {
                // TargetShop is read here without a null check, so it has to be assigned before
                // AliShop is.
                if (aliSelectProducts.TargetShop.ShopType == ShopType.Aliexpress && aliSelectProducts.AliShop.ShopType == ShopType.Aliexpress)
                {
                    // The source shop's controller builds the selection page for that shop, and
                    // the frame hosts it; Save_Click later reads it back as ISelectProduct.
                    var nextPage = (d as AliSelectProducts).AliShop.Contrller.CreateSelectProduct((d as AliSelectProducts).AliShop);
                    (d as AliSelectProducts).mainFrame.Navigate(nextPage);
                }
            }
        }

        public AliSelectProducts()
        {
            InitializeComponent();
        }

        private void mainFrame_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Dropping the entry just left after each navigation keeps the frame's back history
            // empty, so only the current selection page is held.
            if (mainFrame.CanGoBack)
            {
                mainFrame.RemoveBackEntry();
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // A frame with no page, or a page that is not ISelectProduct, is treated as no shop
            // chosen.
            var selectProductPage = this.mainFrame.Content as ISelectProduct;
            if (selectProductPage != null)
            {
                if (selectProductPage.IsSelected)
                {
                    this.waiting.IsShow = true;
                    this.waiting.Message = "正在加载产品……";
                    // The true flag and the callback go to the page, which hands the detailed
                    // items back in the callback's Result.
                    selectProductPage.AsyncGetSelectedItemsForDatail(true, GetSelectedItemsForDatailCallbcak);
                }
                else
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("请先选择产品");
                }
            }
            else
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("请先选择网店");
            }
        }

        /// <summary>
        /// 获取选中的产品。
        /// </summary>
        public ICrossPlatform[] SelectedItems { get; private set; }

        /// <summary>
        /// Hides the loading overlay, then either shows the error or starts the import with the
        /// returned items.
        /// </summary>
        private void GetSelectedItemsForDatailCallbcak(ThreadProxyCallbackResult obj)
        {
            this.waiting.IsShow = false;
            this.waiting.Message = string.Empty;
            if (obj.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(obj.Error.Message);
            }
            else
            {
                // Result is cast to ICrossPlatform[]; when nothing is selected no import starts
                // and no message is shown.
                SelectedItems = obj.Result as ICrossPlatform[];
                if (SelectedItems.Any())
                {
                    waiting.IsShow = true;
                    waiting.Message = "正在导入产品数据...";
                    // GetData receives AliShop as the source shop and TargetShop as the target,
                    // and GetDataCallbcak gets its result.
                    JSON.GTA.Utilities.ThreadProxy.Execute<OnlineShop, OnlineShop>(GetData, AliShop, TargetShop, GetDataCallbcak);
                }
            }
        }

        /// <summary>
        /// Works through SelectedItems one product at a time, changing each AliProduct in place
        /// before saving it locally for targetShop.
        /// </summary>
        private void GetData(OnlineShop shop, OnlineShop targetShop)
        {
            Product productBll = JSON.GTA.Ali.BLL.Product.EnsureInstance(targetShop);

            // Freight templates of both shops are loaded here so each product's template can be
            // matched by name further down.
            JSON.GTA.Ali.BLL.FreightTemplateBLL bll = JSON.GTA.Ali.BLL.FreightTemplateBLL.EnsureInstance(shop);
            bll.AsyncLoadDatas(true);
            JSON.GTA.Ali.BLL.FreightTemplateBLL targetBll = JSON.GTA.Ali.BLL.FreightTemplateBLL.EnsureInstance(targetShop);
            targetBll.AsyncLoadDatas(true);

            foreach (var temp in SelectedItems)
            {
                AliProduct p = temp as AliProduct;
                // The relation record names the source product by ProductId when it is positive,
                // otherwise by ProductIdentity; it is captured here because ProductId is cleared
                // below.
                string fromProductIdentity = p.ProductIdentity;
                if (p.ProductId != null && p.ProductId > 0)
                {
                    fromProductIdentity = p.ProductId.ToString();
                }

                //移除不属于当前店铺的市场营销模块
                if (p.DetailSourceList.IsEmptyAndGreaterThanZero())
                {
                    // The locales are edited through this list copy, which is wrapped back into
                    // p.DetailSourceList once the loop ends.
                    List<DeTailLocale> detailLocaleList = p.DetailSourceList.ToList();
                    MarketingModuleBLL marketingModuleBll = MarketingModuleBLL.CreateInstances(targetShop);
                    foreach (DeTailLocale detailLocale in detailLocaleList)
                    {
                        if (detailLocale.WebDetail.IsEmptyAndGreaterThanZero())
                        {
                            // Dynamic web-detail blocks are gathered here and removed after the
                            // loop, because WebDetail cannot change while it is being enumerated.
                            List<ProductDetailNew> importedProductDetailNewList = new List<ProductDetailNew>();
                            foreach (ProductDetailNew productDetailNew in detailLocale.WebDetail)
                            {
                                if (productDetailNew is ProductDetailNewForHtml)
                                {
                                    var itemForHtml = productDetailNew as ProductDetailNewForHtml;

                                    // Each module ID found in the HTML has its module taken out by
                                    // ReplaceRemoveModule1, whose Item2 is the rewritten HTML.
                                    var moduleIDs = marketingModuleBll.ReaderAllModuleID(itemForHtml.Contents);
                                    marketingModuleBll.ReaderAllModuleIDNew(itemForHtml.Contents);
                                    if (moduleIDs != null &&  moduleIDs.Count > 0)
                                    {
                                        foreach (var moduleID in moduleIDs)
                                        {
                                            itemForHtml.Contents = marketingModuleBll.ReplaceRemoveModule1(null, itemForHtml.Contents, marketingModuleBll.GetMarketingModuleDetail(moduleID), null, true).Item2;
                                        }
                                    }

                                    if (shop.ShopId != targetShop.ShopId)
                                    {
                                        // The pattern matches only opening anchor tags with a
                                        // double- or single-quoted href, and Replace drops every
                                        // copy of each one; for example, <a href="x">Buy</a>
                                        // becomes Buy</a>.
                                        foreach (Match m in Regex.Matches(itemForHtml.Contents, @"<a([\s]+|[\s]+[^<>]+[\s]+)href=(""(?<href>[^<>""']*)""|'(?<href>[^<>""']*)')[^<>]*>", RegexOptions.IgnoreCase))
                                        {
                                            string str = m.Groups[0].Value;
                                            itemForHtml.Contents = itemForHtml.Contents.Replace(str, "");
                                        }
                                    }
                                    // Runs on every HTML block, whether or not modules or links
                                    // were taken out above.
                                    itemForHtml.Contents = marketingModuleBll.ReaderAllContenNew(itemForHtml.Contents);
                                }
                                if (productDetailNew is ProductDetailNewForDynamic)
                                {
                                    importedProductDetailNewList.Add(productDetailNew);
                                }
                            }
                            if (importedProductDetailNewList.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var temp1 in importedProductDetailNewList)
                                {
                                    detailLocale.WebDetail.Remove(temp1);
                                }
                            }
                        }

                        // Mobile image and text-image blocks keep an image only when its TargetUrl
                        // is blank or fails the item-page pattern, so images linking to item pages
                        // are dropped.
                        if (detailLocale.MobileDetail.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var productDetailNew in detailLocale.MobileDetail)
                            {
                                if (productDetailNew is ProductDetailNewForImge)
                                {
                                    ProductDetailNewForImge item = productDetailNew as ProductDetailNewForImge;
                                    if (item.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        Regex ReImageUrl = new Regex(@"http://www.aliexpress.com/item(/anywhere)?/\d+.html");
                                        List<MobileDetailForImageItem> mobileDetailForImageItemList = new List<MobileDetailForImageItem>();
                                        foreach (var temp1 in item.Images)
                                        {
                                            if (string.IsNullOrWhiteSpace(temp1.TargetUrl) || !ReImageUrl.IsMatch(temp1.TargetUrl))
                                            {
                                                mobileDetailForImageItemList.Add(temp1);
                                            }
                                        }
                                        // Images is replaced by the filtered array, which may be
                                        // empty if every image pointed to an item page.
                                        item.Images = mobileDetailForImageItemList.ToArray();
                                    }
                                }
                                else if (productDetailNew is ProductDetailNewFroTextImage)
                                {
                                    ProductDetailNewFroTextImage item = productDetailNew as ProductDetailNewFroTextImage;
                                    if (item.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        Regex ReImageUrl = new Regex(@"http://www.aliexpress.com/item(/anywhere)?/\d+.html");
                                        List<MobileDetailForImageItem> mobileDetailForImageItemList = new List<MobileDetailForImageItem>();
                                        foreach (var temp1 in item.Images)
                                        {
                                            if (string.IsNullOrWhiteSpace(temp1.TargetUrl) || !ReImageUrl.IsMatch(temp1.TargetUrl))
                                            {
                                                mobileDetailForImageItemList.Add(temp1);
                                            }
                                        }
                                        item.Images = mobileDetailForImageItemList.ToArray();
                                    }
                                }
                            }
                        }
                    }
                    // The new read-only collection wraps the same locale objects that were edited
                    // above.
                    p.DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>(detailLocaleList);
                }
                // Clearing the IDs and states makes EnsureLocalLatest treat the product as a new
                // local product instead of the source shop's copy.
                p.IsTaobao = false;
                p.ID = 0;
                p.ProductId = null;
                p.OnlineState = null;
                p.LocalState = 0;
                p.MediaId = null;
                //保存运费名称相同的运费模板（异店铺情况）
                p.FreightTemplateName = bll.Datas.FirstOrDefault(o => o.ID == p.FreightTemplateId)?.Name;
                // The template is matched by name; for example, source template 5 named Standard
                // maps to target template 12 when the target shop has a Standard with ID 12, and
                // to 0 when it has none.
                if (!string.IsNullOrWhiteSpace(p.FreightTemplateName) && targetBll.Datas != null && targetBll.Datas.Where(o => o.Name == p.FreightTemplateName).IsEmptyAndGreaterThanZero())
                {
                    p.FreightTemplateId = targetBll.Datas.FirstOrDefault(o => o.Name == p.FreightTemplateName).ID;
                }
                else
                {
                    p.FreightTemplateId = 0;
                }
                p.PromiseTemplateID = 0;
                // Prices are converted only when the target shop has a currency and it differs
                // from the product's currency.
                if (targetShop.Currency != null && targetShop.Currency != p.Currency)
                {
                    productBll.UpdateCurrency(p, p.Currency, targetShop.Currency);
                }
                // Size charts are kept only when the product stays in the same shop.
                if (shop.ShopId != targetShop.ShopId)
                {
                    p.SizeChartId = 0;
                }
                if (p.UnitID == 0)
                {
                    //aeop开售后存在默认值为“件”的值
                    p.UnitID = 100000015;
                }
                // Runs after the currency conversion, so SKU properties and prices are reset on
                // the already-converted product.
                p.ResetSkuPropertyAndPrice();
                // Group IDs are dropped when the app's current shop is not the source shop.
                if (AppContext.CurrentShop.ShopId != shop?.ShopId)
                {
                    p.GroupIds = null;
                }
                if (p.SourceList.IsEmptyAndGreaterThanZero())
                {
                    // Each source entry gets a fresh Guid so the copy shares no source IDs with
                    // the original product.
                    foreach (AliProductSource source in p.SourceList)
                    {
                        source.Id = Guid.NewGuid();
                    }
                }
                // The image upload and relation record are queued only when EnsureLocalLatest
                // returns true, and the upload uses p.ID as it stands after that call.
                if (productBll.EnsureLocalLatest(p))
                {
                    JSON.GTA.Utilities.ThreadProxy.Execute(productBll.UploadProductImgByOss, new List<int>() { p.ID });

                    // The relation links the source shop and fromProductIdentity to the target
                    // shop and the product's new ProductIdentity, with a relation count of 1.
                    JSON.GTA.Utilities.ThreadProxy.Execute(() =>
                    {
                        //记录关联关系
                        PmsProRelationInfo data = new PmsProRelationInfo()
                        {
                            Title = p.Subject,
                            RelationCount = 1,
                            FromProduct = new RelationProduct(shop.ShopId, shop.ShopType, fromProductIdentity)
                            {
                                CreateTime = System.DateTime.Now,
                                UpdateTime = System.DateTime.Now
                            },
                            TargetProduct = new RelationProduct(targetShop.ShopId, targetShop.ShopType, p.ProductIdentity)
                            {
                                CreateTime = System.DateTime.Now,
                                UpdateTime = System.DateTime.Now
                            }
                        };
                        ApiClient.GetPmsProductClient().InsertPmsProductData(data);
                    });
                }

            }
        }

        /// <summary>
        /// Hides the import overlay and shows either the error or the import-success message.
        /// </summary>
        private void GetDataCallbcak(ThreadProxyCallbackResult obj)
        {
            waiting.IsShow = false;
            waiting.Message = string.Empty;
            if (obj.HasError)
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(obj.Error.Message);
            }
            else
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("产品导入成功。");
            }
        }

        /// <summary>
        /// Clears the loading overlay once the newly navigated page has rendered.
        /// </summary>
        private void mainFrame_ContentRendered(object sender, EventArgs e)
        {
            waiting.IsShow = false;
            waiting.Message = "";
        }

        /// <summary>
        /// Shows the loading overlay while the frame navigates; ContentRendered hides it again.
        /// </summary>
        private void mainFrame_Navigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            waiting.IsShow = true;
            waiting.Message = "正在加载产品……";
        }

        /// <summary>
        /// Same overlay handling as the NavigatingCancelEventArgs overload, but taking
        /// NavigationEventArgs instead.
        /// </summary>
        private void mainFrame_Navigating(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            waiting.IsShow = true;
            waiting.Message = "正在加载产品……";
        }
    }
}
