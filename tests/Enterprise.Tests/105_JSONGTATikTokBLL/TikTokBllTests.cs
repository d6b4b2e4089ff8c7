/*
 * Checks that the TikTok category BLL downloads the category list into the shop's local database
 * and builds it into a tree. Later reads come from the local table, and the server is asked again
 * only on refresh. The shop folder is removed afterwards even if an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.BLL;
using Xunit;

namespace Enterprise.Tests.TikTokBll
{
    // TikTok:Host points the SDK (part 115) at 18115.
    public class TikTokBllTests
    {
        [Fact]
        public void Categories_are_downloaded_once_into_the_shops_database_and_read_back_as_a_tree()
        {
            // Ticks as the shop id give each run its own database folder, so no category table is
            // left over from earlier runs.
            var shop = new OnlineShop { ShopId = DateTime.Now.Ticks, ShopIdentity = "s-105", AccessToken = "at-1", Authrized = true, ShopType = ShopType.TikTok };
            try
            {
                using (var server = new LocalServer(18115, @"{""code"":0,""data"":{""category_list"":[{""id"":""600"",""parent_id"":""0"",""local_display_name"":""Home"",""is_leaf"":false},{""id"":""601"",""parent_id"":""600"",""local_display_name"":""Mugs"",""is_leaf"":true}]}}"))
                {
                    var bll = ProductCategoryBLL.CreateInstance(shop);
                    // The flat list with parent ids becomes a tree: Home is the only root and Mugs
                    // its child.
                    var home = bll.GetLocalShopCategoryList().Single();
                    Assert.Equal("Home", home.DisplayName);
                    var mugs = home.ChildCategories.Single();
                    Assert.Equal("Mugs", mugs.DisplayName);
                    // A leaf has null ChildCategories, not an empty list.
                    Assert.Null(mugs.ChildCategories);

                    // The second read comes from the local table; a refresh asks the server again.
                    bll.GetLocalShopCategoryList();
                    Assert.Single(server.Requests);
                    bll.GetLocalShopCategoryList(true);
                    Assert.Equal(2, server.Requests.Count);
                }
            }
            finally
            {
                // Pooled SQLite connections keep the database file open. Clearing them first lets
                // the folder be deleted.
                System.Data.SQLite.SQLiteConnection.ClearAllPools();
                Directory.Delete(shop.GetShopDBPath(true), true);
            }
        }
    }
}
