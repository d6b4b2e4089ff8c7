using System;
using System.IO;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;
using Xunit;

namespace Enterprise.Tests.AriseBll
{
    /// <summary>ProductBLL's jobs through the Arise API against the shared local gateway (Miravia:Host, port 18112).</summary>
    public class AriseProductBllTests : IDisposable
    {
        private readonly OnlineShop _shop = new OnlineShop(DateTime.Now.Ticks, ShopType.Arise, "31") { AccessToken = "tok-b", Setting = new AriseShopSetting() };

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(_shop.GetShopDBPath(true), true); } catch (IOException) { }
        }

        [Fact]
        public void DownloadSingle_SavesTheMarketplaceProductLocally()
        {
            var reply = "{\"code\":\"0\",\"product\":{\"product_id\":77,\"subject_list\":[{\"locale\":\"es_ES\",\"value\":\"Juguete\"}]}}";
            using (var server = new LocalServer(18112, reply))
            {
                var bll = ProductBLL.CreateInstance(_shop);
                // as the product page does, act once the shop's local list has loaded
                for (int i = 0; i < 100 && bll.IsWaiting; i++) System.Threading.Thread.Sleep(50);
                var product = bll.DownloadSingle(77);

                Assert.Equal(77, product.ProductId);
                var stored = new ProductDAL(_shop).GetProductByOnlineIDForDAL(77, null);
                Assert.True(stored.ProLocalId > 0);
                Assert.Equal(77, stored.ProductId);
            }
        }
    }
}
