/*
 * Checks the Shopyy product SDK against a LocalServer on the port that the shop identity names, so
 * the SDK's requests reach the test instead of a store. Goods builds one goods-list reply in the
 * shape the SDK reads, with the ids of linked products in rel_goods. LocalServer.InTurn hands out
 * its replies in the order requests arrive, so a test can script the list call followed by the
 * lookup of each linked product. Tests read the posted form fields back through Received, whose
 * index starts at 1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.API;
using JSON.GTA.Shopyy.API.Model;
using JSON.GTA.Shopyy.Entity;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ShopyyAPI
{
    // The shop's identity is its domain, so the SDK calls this listener.
    public class ShopyyProductApiTests
    {
        private const int Port = 18114;

        /// <summary>
        /// AccessToken and RefreshToken are set to distinct strings so the asserts can tell which
        /// one each endpoint sends: the goods list sends RefreshToken and adding goods sends
        /// AccessToken.
        /// </summary>
        private static OnlineShop Shop()
        {
            return new OnlineShop { ShopType = ShopType.Shopyy, ShopIdentity = "127.0.0.1:18114", AccessToken = "core", RefreshToken = "common" };
        }

        /// <summary>
        /// The related ids become rel_goods. With none given, the product links to nothing and no
        /// lookup follows the list call.
        /// </summary>
        private static string Goods(string id, string name, params string[] related)
        {
            return new JObject
            {
                ["code"] = 0,
                ["data"] = new JArray(new JObject
                {
                    ["id"] = id, ["store_id"] = "1", ["base_name"] = name, ["brand_id"] = "3", ["goods_type_id"] = "0", ["category_id"] = "12",
                    ["codeno"] = "C-" + id, ["image"] = "http://img.example/main.jpg", ["price"] = "9.5", ["cost_price"] = "4", ["market_price"] = "12",
                    ["listorder"] = "1", ["status"] = "1", ["up_time"] = "1700000000", ["create_time"] = "0", ["visit_counts"] = "5", ["buy_counts"] = "2",
                    ["wishlist_counts"] = "0", ["comment_counts"] = "0", ["comment_value"] = "0", ["stock_nums"] = "7", ["sale_mode"] = "0", ["spec_mode"] = "1",
                    ["is_diy_remark"] = "0", ["weight"] = "200", ["is_free_shipping"] = "1", ["special_offer_id"] = "0", ["is_bookable"] = "0",
                    ["category_name"] = "Cups", ["tags"] = new JArray("mug", "cup"), ["images"] = new JArray("http://img.example/side.jpg"),
                    ["category_path_name"] = new JArray("Kitchen", "Cups"), ["detail"] = "<img src=\"//img.example/d.jpg\">",
                    ["images_album"] = new JObject { ["spec_name"] = "Color", ["spec_image"] = new JArray(new JObject { ["muti_spec_value"] = "Red", ["image"] = "http://img.example/red.jpg" }) },
                    ["sku_options"] = new JArray(new JObject { ["name"] = "Color", ["son"] = new JArray("Red"), ["son_id"] = new JArray("31"), ["son_price"] = new JArray("0"), ["son_weight"] = new JArray("0") }),
                    ["sku"] = new JArray(new JObject { ["id"] = "51", ["sku_code"] = "S51", ["codeno"] = "C-7-R", ["base_name"] = "Red", ["sku_value"] = "Color:Red", ["stock_nums"] = "7", ["status"] = "1", ["price"] = "9.5", ["market_price"] = "12", ["cost_price"] = "4", ["weight"] = "200", ["is_instock"] = "1" }),
                    ["rel_goods"] = new JArray(related),
                }),
            }.ToString();
        }

        [Fact]
        public void A_product_page_is_read_with_its_skus_spec_images_and_linked_products()
        {
            // Product 7 links to 9 and product 9 links back to 7, which is what makes the link
            // two-way as asserted below.
            using (var server = LocalServer.InTurn(Port, Goods("7", "Mug", "9"), Goods("9", "Saucer", "7")))
            {
                var products = ProductAPI.Current.GetShopyyProductInfo(Shop(), new ShopyyProductList { page_no = 2, page_size = 20 }, out List<long> failed);

                var list = server.Received(1);
                Assert.Equal("/api-commonErp-goodsList.html", list.Path);
                Assert.Equal("common", list.Form["token"]);
                Assert.Equal("2", list.Form["page_no"]);
                // The second request is the lookup of linked product 9, sent with its id as a form
                // field.
                Assert.Equal("9", server.Received(2).Form["id"]);
                Assert.Empty(failed);
                var product = products.Single();
                Assert.Equal(7, product.ProductId);
                Assert.Equal("Kitchen,Cups", product.CategoryPath);
                Assert.Equal(ProductOnlineStatus.Online, product.RackStatus);
                Assert.Equal(ProductSpecStatus.Multiple, product.SpecType);
                // The main image comes first, followed by the entries of images.
                Assert.Equal(new[] { "http://img.example/main.jpg", "http://img.example/side.jpg" }, product.OtherImages.Select(i => i.ImageUri));
                // The protocol-relative image source in detail is given an http: scheme.
                Assert.Equal("<img src=\"http://img.example/d.jpg\">", product.Detail);
                Assert.Equal("mug,cup", product.GoodsTags);
                Assert.Equal("http://img.example/red.jpg", product.MutiSpecImages.Single().Images[0].ImageUri);
                Assert.Equal(ProductSkuStatus.Used, product.SkuPropertys.Single().SkuStatus);
                Assert.Equal(31, product.SkuOptions.Single().SonValues.Single().SonId);
                var link = product.ContactProducts.Single();
                Assert.Equal(ContactTypeEnum.TwoWay, link.ContactType);
                Assert.Equal("C-9", link.StoreSku);
                Assert.Equal("Saucer", link.ProductName);
            }
        }

        [Fact]
        public void A_product_whose_linked_product_cannot_be_read_is_left_out_and_its_link_reported()
        {
            // The linked product's lookup answers with code 1, so product 7 cannot be completed.
            using (var server = LocalServer.InTurn(Port, Goods("7", "Mug", "9"), "{\"code\":1,\"data\":[]}"))
            {
                var products = ProductAPI.Current.GetShopyyProductInfo(Shop(), new ShopyyProductList(), out List<long> failed);

                // A product whose link cannot be read is dropped rather than returned without the
                // link, and the link's id goes into failed.
                Assert.Empty(products);
                Assert.Equal(new long[] { 9 }, failed);
            }
        }

        [Fact]
        public void A_new_product_is_sent_with_its_skus_and_links_and_its_id_returned()
        {
            using (var server = new LocalServer(Port, "{\"code\":0,\"goods_ids\":[\"77\"]}"))
            {
                var product = new ShopyyProduct
                {
                    Subject = "Mug", StoreCode = "C-1", Price = 9.5, RackStatus = ProductOnlineStatus.Online, SpecType = ProductSpecStatus.Multiple,
                    OtherImages = new[] { new ShopyyProImage("http://img.example/main.jpg"), new ShopyyProImage("http://img.example/side.jpg") },
                    SkuOptions = new ReadOnlyCollection<ShopyySkuOption>(new[] { new ShopyySkuOption { SonName = "Color", SonValue = "Red,Blue" } }),
                    SkuPropertys = new ReadOnlyCollection<ShopyySkuProperty>(new[] { new ShopyySkuProperty { SkuValue = "Color:Red", SkuCodeno = "C-1-R", SkuPrice = 9.5, SkuStock = 3 } }),
                    ContactProducts = new ReadOnlyCollection<ShopyyContactProduct>(new[] { new ShopyyContactProduct { ContactType = ContactTypeEnum.OneWay, StoreSku = "C-9" } }),
                };

                // The reply's goods_ids holds the id as a string, which AddGoods returns as a
                // number.
                Assert.Equal(77, ProductAPI.Current.AddGoods(Shop(), product));

                var request = server.Received();
                Assert.Equal("/api-erp-addGoods.html", request.Path);
                Assert.Equal("core", request.Form["token"]);
                // goods_res is a single form field holding a JSON array of goods, and the product
                // is its first entry.
                var goods = (JObject)JArray.Parse(request.Form["goods_res"])[0];
                Assert.Equal("http://img.example/main.jpg", (string)goods["main_image"]);
                // With two images, the first becomes main_image and the second becomes
                // other_images.
                Assert.Equal("http://img.example/side.jpg", (string)goods["other_images"]);
                // The option is written as its name, a colon, then its comma-separated values.
                Assert.Equal("Color:Red,Blue", (string)goods["sku_option1"]);
                Assert.Equal("Red", (string)goods["muti_spec_res"][0]["spec_value_name"]);
                // A OneWay link is grouped under one_way by its StoreSku.
                Assert.Equal("C-9", (string)goods["relation_codenos"]["one_way"][0]);
            }
        }

        [Fact]
        public void Listed_skus_carry_their_own_ids_not_the_store_id()
        {
            using (new LocalServer(Port, "{\"code\":0,\"data\":[{\"id\":51,\"store_id\":1,\"codeno\":\"C-7-R\",\"status\":\"1\"},{\"id\":52,\"store_id\":1,\"codeno\":\"C-7-B\",\"status\":\"1\"}]}"))
            {
                var skus = ProductAPI.Current.GetSkuList(Shop(), new ShopyySkuList { goods_codeno = "C-7" });

                // Both skus carry store_id 1, so reading the wrong field would give 1 and 1
                // instead of 51 and 52.
                Assert.Equal(new long[] { 51, 52 }, skus.Select(s => s.SkuId));
            }
        }

        [Fact]
        public void A_refused_product_reports_the_shop_message_in_chinese()
        {
            // A refusal has code 1 and a msg list that pairs each codeno with an error key.
            using (new LocalServer(Port, "{\"code\":1,\"msg\":[{\"codeno\":\"C-1\",\"msg\":\"codeno_already_exists\"}]}"))
            {
                var product = new ShopyyProduct { Subject = "Mug", StoreCode = "C-1", SpecType = ProductSpecStatus.Single, SingleSkuCode = "C-1" };

                var error = Assert.Throws<Exception>(() => ProductAPI.Current.UpdateGoods(Shop(), product));

                // The message starts with the refused codeno, then CRLF, then the text the SDK
                // maps from the error key.
                Assert.Equal("C-1\r\n产品商家编码重复,请修改重新提交!", error.Message);
            }
        }

        [Fact]
        public void Renewed_shop_tokens_are_sent_instead_of_the_first_ones()
        {
            using (var server = LocalServer.InTurn(Port, Goods("7", "Mug"), Goods("7", "Mug")))
            {
                // Each call takes the token from the shop it is given, so a renewed RefreshToken
                // is sent on the very next call and nothing is cached from the first call.
                ProductAPI.Current.GetShopyyProductInfo(Shop(), new ShopyyProductList(), out List<long> failed);
                var shop = Shop();
                shop.RefreshToken = "renewed";
                ProductAPI.Current.GetShopyyProductInfo(shop, new ShopyyProductList(), out failed);

                Assert.Equal("common", server.Received(1).Form["token"]);
                Assert.Equal("renewed", server.Received(2).Form["token"]);
            }
        }
    }
}
