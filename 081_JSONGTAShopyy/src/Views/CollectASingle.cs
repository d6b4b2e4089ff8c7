using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;

namespace JSON.GTA.Shopyy.Views
{
    /// <summary>
    /// Captured or moved products shown by title; OK saves each one as a draft product of every target shop.
    /// </summary>
    public class CollectASingle : InputWindowBase
    {
        private readonly CaptureProduct[] _products;
        private readonly OnlineShop[] _toShops;

        public CollectASingle(CaptureProduct[] products, OnlineShop[] toShops, CaptureDelegate.CallBackDetailTemplates detailTemplates)
            : base("导入采集产品")
        {
            _products = products ?? new CaptureProduct[0];
            _toShops = toShops ?? new OnlineShop[0];
            Panel.Children.Add(new TextBlock { Text = string.Format("导入到：{0}", string.Join("，", _toShops.Select(s => s.ToString()))) });
            Panel.Children.Add(new ListBox { ItemsSource = _products.Select(p => p.Subject).ToList(), Height = 240, MinWidth = 420, Margin = new Thickness(0, 6, 0, 0) });
            AddButtons();
        }

        protected override bool Accept()
        {
            try
            {
                foreach (var shop in _toShops)
                {
                    var productBLL = ProductBLL.CreateInstance(shop);
                    foreach (var captured in _products)
                        productBLL.EnsureLocalLatest(Convert(captured));
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A captured product as a single-spec Shopyy draft: title, pictures (the first the main one), detail, SKU code,
        /// the lowest SKU price (else the product's), the SKUs' stock together and the weight.
        /// </summary>
        public static ShopyyProduct Convert(CaptureProduct captured)
        {
            var images = captured.ProductImg ?? new string[0];
            var skus = captured.PriceSkuList ?? new SkuPriceProperty[0];
            return new ShopyyProduct
            {
                Subject = captured.Subject,
                MainImage = images.FirstOrDefault(),
                OtherImages = images.Skip(1).Select(i => new ShopyyProImage(i)).ToArray(),
                Detail = captured.ProductDeteil,
                StoreCode = captured.ParentSku,
                Price = skus.Length > 0 ? skus.Min(s => s.Price) : captured.ProductPrice,
                StockNums = skus.Sum(s => s.Stock),
                Weight = captured.ProductWeight,
                SpecType = ProductSpecStatus.Single,
                LocalStatus = ProductLocalStatus.Draft
            };
        }
    }
}
