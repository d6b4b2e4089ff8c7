/*
 * Runs the shop form's add flow against local HTTP servers: an account server on port 18015 with a
 * temporary JSON store, and a LocalServer per test that answers the platform's authorise and token
 * routes. Each test downloads the authorisation page with a WebClient, which follows the
 * platform's 302 back to the callback so that a code is kept. It then calls ShopForm.Add with add
 * delegates and checks the shop kept on the account server or in AppContext. The constructor signs
 * in seller-30 and points every ShopControllers.Table entry at a factory returning null. Dispose
 * writes the saved factories back, stops the account server and deletes the store, because the
 * table is static and shared by later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Shopee;
using JSON.GTA.Shopify;
using JSON.GTA.Utilities;
using MS.Shopee.Sdk2;
using MS.Shopify.Sdk;
using Xunit;
using AppContext = JSON.GTA.AppContext;
using Authorization = JSON.GTA.Entity.Authorization;
using WebClient = System.Net.WebClient;

namespace Enterprise.Tests.Start
{
    /// <summary>
    /// Adding shops as the start's shop form does, on the account-server stand-in (apiUri, port 18015), with the test's
    /// own server as the platform (Lazada:Host 18087, Shopee's hosts 18089): the seller's browser is the WebClient.
    /// </summary>
    public class ShopFormTests : IDisposable
    {
        /// <summary>
        /// A new file name per instance, and xUnit makes one instance per test, so each test starts
        /// with an empty account store; Dispose deletes the file.
        /// </summary>
        private readonly string _store = Path.Combine(Path.GetTempPath(), "AccountServer-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly AccountServer.Server _account;
        /// <summary>
        /// A copy of the static table's entries, taken before the constructor overwrites them;
        /// Dispose writes these factories back into ShopControllers.Table.
        /// </summary>
        private readonly Dictionary<ShopType, Func<IShopContrller>> _controllers = new Dictionary<ShopType, Func<IShopContrller>>(ShopControllers.Table);

        /// <summary>
        /// Runs once for the class before any test sends a request: it reads ShopeeConfig.Instance
        /// so that singleton exists, and it calls WebUtility.OptimalRoute.
        /// </summary>
        static ShopFormTests()
        {
            _ = ShopeeConfig.Instance;
            WebUtility.OptimalRoute();
        }

        public ShopFormTests()
        {
            // The account server must be listening before SignIn.Run, which the next line expects
            // to succeed; a null result means no error message.
            _account = new AccountServer.Server("http://127.0.0.1:18015/", _store);
            Assert.Null(SignIn.Run("seller-30", "pw"));
            // A controller is a WPF type, which Mono cannot load: the added shops get none.
            foreach (var shopType in _controllers.Keys)
                ShopControllers.Table[shopType] = () => null;
        }

        /// <summary>
        /// The table is restored first, so the real factories are back even if disposing the server
        /// throws.
        /// </summary>
        public void Dispose()
        {
            foreach (var controller in _controllers)
                ShopControllers.Table[controller.Key] = controller.Value;
            _account.Dispose();
            File.Delete(_store);
        }

        /// <summary>The platform's authorise route sends the browser back to the callback it was given, with its answer.</summary>
        private static LocalServer.Reply Back(string callback, string answer)
        {
            return new LocalServer.Reply { Status = 302, Headers = { ["Location"] = callback + "?" + answer } };
        }

        [Fact]
        public void Lazada_SitesChosenOpenTheAuthorisationPage_AndTheShopIsAddedWithThePlatformsCode_ACancelledDialogNone()
        {
            // /oauth/authorize redirects to the given redirect_uri with code lz-30. Every other
            // path, including the token exchange, gets the same token JSON with one country entry,
            // my with S30.
            using (var lazada = new LocalServer(18087, r => r.Path == "/oauth/authorize" ? Back(r.Query["redirect_uri"], "code=lz-30")
                : LocalServer.Json("{\"code\":\"0\",\"access_token\":\"AT-30\",\"refresh_token\":\"RT-30\",\"country_user_info\":[{\"country\":\"my\",\"seller_id\":\"S30\"}]}")))
            {
                // A site argument the form does not accept gives no page, and the next assert
                // shows no code is kept.
                Assert.Null(ShopForm.PageFor(ShopType.Lazada, "异常"));
                Assert.True(string.IsNullOrEmpty(Authorization.GetCode()));

                // The page is on the account server, not the platform. Downloading it drives the
                // redirect chain out to the platform and back. The platform's first request
                // carries the site lower-cased: CB arrives as cb.
                string page = ShopForm.PageFor(ShopType.Lazada, "CB");
                Assert.StartsWith("http://127.0.0.1:18015/authorization/AuthorizationOpen.aspx?", page);
                Assert.Contains("Authorised", new WebClient().DownloadString(page));
                Assert.Equal("cb", lazada.Requests[0].Query["country"]);

                // Lazada's AddV2 (its controller is a WPF type): the account's shops under the kept code's token.
                Assert.True(ShopForm.Add(() =>
                {
                    // Exchanges the kept code for the token and country list. The single entry
                    // (my, S30) becomes one shop named MY_S30 that carries AT-30.
                    var info = new LazadaLoginBLL().GetShopInfo(Authorization.GetCode());
                    return info.CountryUserInfos.Select(c => new OnlineShop(0, ShopType.Lazada, c.Country.ToUpper() + "_" + c.SellerId) { AccessToken = info.AccessToken }).ToList();
                }, () => null));

                // Requests[1] is the token exchange, made with the code that the authorise
                // redirect handed back.
                Assert.Equal("lz-30", lazada.Requests[1].Query["code"]);
                // Single() also proves the account server stored exactly one shop for the account.
                var kept = ApiClient.GetShopClient().GetShops(AppContext.AccountId).Single();
                Assert.Equal("AT-30", kept.AccessToken);
            }
        }

        [Fact]
        public void Shopify_ShopAddedThroughTheAuthorisationPage_ListsItsProductsWithTheKeptToken_ASecondAddWithoutAuthorisationIsRefused()
        {
            // Saved so that the finally block can put the static URL back for later tests.
            string memberService = ShopifyBase.SaveShopInfoUrl;
            ShopifyBase.SaveShopInfoUrl = _account.Address.TrimEnd('/'); // the start's ShopifyMemberUrl
            // perUser records whether the authorise request asked for a per-user grant. unused
            // holds codes that were issued but not yet exchanged.
            bool perUser = false;
            var unused = new HashSet<string>();
            using (var shopify = new LocalServer(18113, r =>
            {
                if (r.Path == "/admin/oauth/authorize")
                {
                    perUser = r.Query["grant_options[]"] == "per-user";
                    unused.Add("sf-30");
                    return Back(r.Query["redirect_uri"], "code=sf-30");
                }
                // Only a code it gave, once; the token answer names the user only for a per-user grant.
                if (r.Path.EndsWith("access_token.json"))
                    return LocalServer.Json(!unused.Remove(r.Query["code"]) ? "{\"error\":\"invalid_request\"}"
                        : "{\"access_token\":\"AT-F30\"" + (perUser ? ",\"associated_user\":{\"id\":3130}}" : "}"));
                // Any other path: shop.json gives the currency, products.json gives one product
                // with no variants, and everything else gets an empty collects list.
                return LocalServer.Json(r.Path.EndsWith("shop.json") ? "{\"shop\":{\"currency\":\"EUR\"}}"
                    : r.Path.EndsWith("products.json") ? "{\"products\":[{\"id\":5,\"title\":\"Mug\",\"variants\":[]}]}" : "{\"collects\":[]}");
            }))
            {
                try
                {
                    Assert.Contains("Authorised", new WebClient().DownloadString(Authorization.OpenUrl((int)ShopType.Shopify, "mugs.myshopify.com")));
                    // The controller comes from the static Current, so the shop name set next is
                    // the one its AddV2 and Add see.
                    var controller = (ShopifyShopContrller)ShopifyShopContrller.Current;
                    controller.ShopifyShopName = "mugs";
                    Assert.True(ShopForm.Add(controller.AddV2, controller.Add));
                    var shop = AppContext.AssociatedShops.Single(s => s.ShopType == ShopType.Shopify);
                    // 3130 is the associated user's id from the token answer, which is present
                    // because the authorise request asked for a per-user grant. EUR comes from
                    // shop.json.
                    Assert.Equal(("3130", "EUR"), (shop.ShopIdentity, shop.Currency));

                    // The form shown again, its name left empty and no authorisation made: the code was spent.
                    controller.ShopifyShopName = string.Empty;
                    Assert.Equal("授权失败，请按授权流程完成授权", Assert.Throws<ArgumentException>(() => ShopForm.Add(controller.AddV2, controller.Add)).Message);

                    ShopifyBase.dics.Remove(3130); // as after a restart: the token comes from the stand-in
                    string next = null;
                    // With the cached entry removed, listing products has to obtain the token
                    // again. The header checked next shows that AT-F30 was used.
                    Assert.Equal("Mug", JSON.GTA.Shopify.API.ProductAPI.Current.GetProductInfoList(50, shop, ref next).Single().Subject);
                    Assert.Equal("AT-F30", shopify.Requests.Last().Headers["X-Shopify-Access-Token"]);
                }
                finally
                {
                    // Runs even when an assert fails, so no later test finds this shop's cached
                    // token or the changed URL.
                    ShopifyBase.dics.Remove(3130);
                    ShopifyBase.SaveShopInfoUrl = memberService;
                }
            }
        }

        [Fact]
        public void Shopee_ShopAddedThroughTheAuthorisationPage_ListsItsProducts_UnderItsName()
        {
            OnlineShop shop = null;
            // auth_partner redirects with code sp-30 and shop_id 28030, and the token route gives
            // AT-S30. Shop info gives the name and region. Any other path returns an empty item
            // page with has_next_page false.
            using (var shopee = new LocalServer(18089, r =>
                r.Path == "/api/v2/shop/auth_partner" ? Back(r.Query["redirect"], "code=sp-30&shop_id=28030")
                : r.Path.EndsWith("/auth/token/get") ? LocalServer.Json("{\"access_token\":\"AT-S30\",\"refresh_token\":\"RT-S30\"}")
                : r.Path.EndsWith("/shop/get_shop_info") ? LocalServer.Json("{\"shop_name\":\"Mug House\",\"region\":\"MY\"}")
                : LocalServer.Json("{\"response\":{\"item\":[],\"has_next_page\":false,\"total_count\":0}}")))
            {
                try
                {
                    Assert.Contains("Authorised", new WebClient().DownloadString(Authorization.OpenUrl((int)ShopType.Shopee)));
                    // AuthorizedShops.Read turns the kept code into the shops to add; the second
                    // delegate returns null.
                    Assert.True(ShopForm.Add(() => AuthorizedShops.Read(Authorization.GetCode(), StoreType.Normal), () => null));

                    shop = AppContext.AssociatedShops.Single(s => s.ShopType == ShopType.Shopee && s.ShopIdentity == "28030");
                    // ToString gives the name from get_shop_info, not the shop id.
                    Assert.Equal("Mug House", shop.ToString());
                    Assert.Equal("AT-S30", shop.AccessToken);
                    AppContext.CurrentShop = shop;
                    var bll = JSON.GTA.Shopee.BLL.ProductBLL.CreateInstance(shop);
                    // Datas stays null until loading finishes, so it is polled up to 200 times at
                    // 50 ms, about 10 seconds. The empty item page then leaves it empty.
                    for (var i = 0; i < 200 && bll.Datas == null; i++)
                        Thread.Sleep(50);
                    Assert.Empty(bll.Datas);
                }
                finally
                {
                    // Pooled SQLite connections can keep the shop's database files open, so the
                    // pools are cleared before the directory is deleted. shop is still null if the
                    // test failed before finding it.
                    System.Data.SQLite.SQLiteConnection.ClearAllPools();
                    if (shop != null && Directory.Exists(shop.GetShopDBPath(true)))
                        Directory.Delete(shop.GetShopDBPath(true), true);
                }
            }
        }
    }
}
