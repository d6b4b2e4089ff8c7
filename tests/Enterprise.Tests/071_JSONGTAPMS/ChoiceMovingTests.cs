/*
 * Converts a ChoiceProductInfo to an AriseProduct and checks that the subject, image URLs,
 * rectangular market image and HTML detail text carry over. The product's ShopId refers to a shop
 * added to AppContext.AssociatedShops just before conversion. The finally block removes that shop,
 * so the shared list is left as it was found even when an assert fails.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.PMS.ProductConvert;
using Xunit;
using AppContext = JSON.GTA.AppContext;

namespace Enterprise.Tests.PMS
{
    /// <summary>Product moving (071) out of a Choice shop, through the Choice converter.</summary>
    public class ChoiceMovingTests
    {
        [Fact]
        public void ChoiceProduct_MovesToArise_WithItsPicturesAndDescription()
        {
            var shop = new OnlineShop(71301, ShopType.Choice, "cn-71301");
            AppContext.AssociatedShops.Add(shop);
            try
            {
                var choice = new ChoiceProductInfo
                {
                    ShopId = shop.ShopId,
                    ProductIdentity = "c-1",
                    Subject = "Desk lamp",
                    LocaleType = Locale.Default,
                    CategoryId = 200001,
                    Images = AliProductImage.Create(new[] { "http://img.test/1.jpg", "http://img.test/2.jpg" }),
                    MarketImageList = new[] { new ChoiceMarketImageInfo { ImageType = ChoiceMarketImageType.rectangular, Url = "http://img.test/long.jpg" } },
                    SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(new[] { new ChoiceProductSkuPrice(new List<AliProductSkuProperty>()) { SkuCode = "L-1", SupplyPrice = 12.5 } }),
                    DetailSourceList = new ReadOnlyCollection<DeTailLocale>(new[]
                    {
                        new DeTailLocale { LocaleType = Locale.Default, WebDetail = new List<ProductDetailNew> { new ProductDetailNewForHtml { Contents = "<p>Warm light</p>" } } }
                    })
                };

                // Convert returns a general type, and the cast throws InvalidCastException if the
                // Arise target produces anything else.
                var arise = (AriseProduct)choice.Convert(ShopType.Arise);

                Assert.Equal("Desk lamp", arise.Subject);
                Assert.Equal(new[] { "http://img.test/1.jpg", "http://img.test/2.jpg" }, arise.Images.Select(i => i.ImageUri).ToArray());
                // ChoiceMarketImageType.rectangular must come out as MarketImageType.rectangular,
                // and Single also fails if more than one rectangular image results.
                Assert.Equal("http://img.test/long.jpg", arise.MarketImageList.Single(m => m.ImageType == MarketImageType.rectangular).Url);
                // Contains rather than Equal, so the converted detail may wrap the HTML as long as
                // the text survives.
                Assert.Contains("Warm light", arise.Details[0].WebDetail);
            }
            finally
            {
                AppContext.AssociatedShops.Remove(shop);
            }
        }
    }
}
