/*
 * Drives the Shopify SDK classes against a LocalServer bound to a fixed port and checks both sides
 * of each exchange. One side is the request the SDK sent: method, path, query string, body and
 * access-token header, read from server.Requests in arrival order. The other is the typed result
 * the SDK built from the canned reply. Each handler picks its reply from the request's path, query
 * or body, so one handler can serve every call a single SDK method makes, such as a member-service
 * lookup before the store call, or an order page followed by image lookups. Some tests also read
 * static ShopifyBase members after a call, because the SDK leaves the chosen store domain there.
 */
using System.Linq;
using MS.Shopify.Sdk;
using MS.Shopify.Sdk.GraphQL;
using MS.Shopify.Sdk.Request;
using MS.Shopify.Sdk.Request.Fulfillment;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Enterprise.Tests.ShopifySdk
{
    // ShopifyHost and ShopifyMemberUrl in app.config point the SDK at this listener.
    [Collection("LocalServer")]
    public class ShopifySdkTests
    {
        /// <summary>
        /// Every test binds this port, and the Link headers in the canned replies repeat it, so
        /// next-page URLs point back at the same listener.
        /// </summary>
        private const int Port = 18113;

        [Fact]
        public void AccessToken_exchanges_the_code_and_reads_the_shop_id_and_a_refused_code_stops_there()
        {
            // The token endpoint answers with an error body when the query carries code=BAD and
            // with a token otherwise; any other path gets a shop whose id is 778899.
            using (var server = new LocalServer(Port, r =>
                r.Path.EndsWith("access_token.json")
                    ? LocalServer.Json(r.QueryString.Contains("code=BAD") ? "{\"error\":\"invalid_request\"}" : "{\"access_token\":\"tok-1\",\"scope\":\"read_orders\"}")
                    : LocalServer.Json("{\"shop\":{\"id\":778899}}")))
            {
                var tools = new ShopifyTools("demo.myshopify.example");
                // GetAccessTokenErp makes two calls, the code exchange and then a shop read with
                // the new token, which is why Requests[0] and Requests[1] are inspected.
                var info = tools.GetAccessTokenErp("C0DE");

                var token = server.Requests[0];
                Assert.Equal("POST", token.Method);
                Assert.Equal("/admin/oauth/access_token.json", token.Path);
                // The credentials travel in the query string: client_id takes ShopifyBase.ApiToken
                // and client_secret takes ShopifyBase.ApiKey, with the code last.
                Assert.Equal("client_id=" + ShopifyBase.ApiToken + "&client_secret=" + ShopifyBase.ApiKey + "&code=C0DE", token.QueryString);
                var shop = server.Requests[1];
                // The shop read uses a literal 2021-07 path here, while the products test builds
                // its path from ShopifyBase.ApiVersion.
                Assert.Equal("/admin/api/2021-07/shop.json", shop.Path);
                Assert.Equal("tok-1", shop.Headers["X-Shopify-Access-Token"]);
                Assert.Equal("tok-1", info.access_token);
                // The shop's id is surfaced as associated_user.id on the returned info.
                Assert.Equal(778899, info.associated_user.id);

                // The plain GetAccessToken returns a refused exchange as a result with its error
                // field set instead of throwing.
                var refused = tools.GetAccessToken("BAD");
                Assert.Equal("invalid_request", refused.error);
                Assert.Equal(3, server.Requests.Count); // no token is stored with the member service
            }
        }

        [Fact]
        public void Products_of_a_shop_id_take_domain_and_token_from_the_member_service_and_follow_the_link_header()
        {
            // Requests to the member service get a success answer; every other path gets one
            // product page carrying a Link header.
            using (var server = new LocalServer(Port, r =>
            {
                if (r.Path == "/Api/Member/SearchAuthrzeInfo")
                    return LocalServer.Json("{\"Status\":true,\"Data\":{\"AccessToken\":\"{\\\"DomainUrl\\\":\\\"mug.example\\\",\\\"Token\\\":\\\"tok-2\\\"}\"}}");
                var reply = LocalServer.Json("{\"products\":[{\"id\":5,\"title\":\"Mug\",\"variants\":[{\"id\":51,\"price\":\"19.90\",\"weight\":0.4}]}]}");
                // A Link header with rel="next" is what the SDK turns into IsNext and ProductUrl.
                reply.Headers["Link"] = "<http://127.0.0.1:18113/next.json?page_info=p2>; rel=\"next\"";
                return reply;
            }))
            {
                // The L suffix selects the constructor that takes a numeric shop id rather than a
                // domain; the member-service lookup shows up as the first recorded request, before
                // the products call.
                var tools = new ShopifyTools(424242L);
                var list = tools.GetProductInfoList(new ProductsListRequest { limit = 2, title = "Mug" });

                var member = server.Requests[0];
                Assert.Equal("POST", member.Method);
                // The lookup body is JSON naming the shop id as enterpriseId and the platform as
                // platformType.
                Assert.Equal(424242, (long)JObject.Parse(member.Body)["enterpriseId"]);
                Assert.Equal("Shopify", (string)JObject.Parse(member.Body)["platformType"]);
                // The domain read from the member reply is left in the static
                // ShopifyBase.StoreDomain.
                Assert.Equal("mug.example", ShopifyBase.StoreDomain);
                var get = server.Requests[1];
                Assert.Equal("GET", get.Method);
                Assert.Equal("/admin/api/" + ShopifyBase.ApiVersion + "/products.json", get.Path);
                // Only the filters that were set reach the query, limit first and then title.
                Assert.Equal("limit=2&title=Mug", get.QueryString);
                Assert.Equal("tok-2", get.Headers["X-Shopify-Access-Token"]);
                Assert.True(list.IsSuccess);
                // The price arrives as the string "19.90" and is read as the number 19.9.
                Assert.Equal(19.9, list.products[0].variants[0].price);
                Assert.True(list.IsNext);
                Assert.Equal("http://127.0.0.1:18113/next.json?page_info=p2", list.ProductUrl);
            }
        }

        [Fact]
        public void Orders_are_listed_with_the_next_page_and_each_line_gets_its_variant_image()
        {
            // Product 7 has two images: a.jpg lists no variants, and b.jpg lists variant 72. The
            // order has one line for variant 72 and one for variant 71, and its reply carries a
            // next-page Link.
            using (var server = new LocalServer(Port, r =>
            {
                if (r.Path.EndsWith("/images.json"))
                    return LocalServer.Json("{\"images\":[{\"product_id\":7,\"src\":\"a.jpg\",\"variant_ids\":[]},{\"product_id\":7,\"src\":\"b.jpg\",\"variant_ids\":[72]}]}");
                var reply = LocalServer.Json("{\"orders\":[{\"id\":1001,\"line_items\":[{\"id\":1,\"product_id\":7,\"variant_id\":72},{\"id\":2,\"product_id\":7,\"variant_id\":71}]}]}");
                reply.Headers["Link"] = "<http://127.0.0.1:18113/orders-2.json>; rel=\"next\"";
                return reply;
            }))
            {
                // ShopifyOrderNew takes the domain and the token directly, so there is no member
                // lookup and the order list is Requests[0].
                var res = new ShopifyOrderNew("shop.example", "tok-3").GetOrderList(new PullOrderRequestModel { limit = 50, status = "any" });

                var list = server.Requests[0];
                // This class builds its paths with the 2022-07 API version.
                Assert.Equal("/admin/api/2022-07/orders.json", list.Path);
                Assert.Equal("limit=50&status=any", list.QueryString);
                Assert.Equal("tok-3", list.Headers["X-Shopify-Access-Token"]);
                // The image lookup for the lines is a per-product images.json call, made after the
                // order page.
                Assert.Equal("/admin/api/2022-07/products/7/images.json", server.Requests[1].Path);
                Assert.True(res.IsNext);
                Assert.Equal("http://127.0.0.1:18113/orders-2.json", res.OrderUrl);
                // The line for variant 72 gets b.jpg, whose variant_ids name it. No image names
                // variant 71, so that line gets a.jpg.
                Assert.Equal(new[] { "b.jpg", "a.jpg" }, res.orders[0].line_items.Select(l => l.productImageurl));
            }
        }

        [Fact]
        public void Fulfillment_posts_the_tracking_number_and_an_errors_answer_is_not_success()
        {
            // The handler answers success only when the posted tracking number is LX1; any other
            // number gets a 422 with an errors array.
            using (var server = new LocalServer(Port, r =>
                JObject.Parse(r.Body)["fulfillment"]["tracking_info"]["number"].ToString() == "LX1"
                    ? LocalServer.Json("{\"fulfillment\":{\"id\":90,\"status\":\"success\"}}")
                    : LocalServer.Json("{\"errors\":[\"Fulfillment order is closed\"]}", 422)))
            {
                var api = new ShopifyFulfillment("shop.example", "tok-4");
                // The request object is kept so the second call can reuse it with just the
                // tracking number changed.
                var request = new CreateFulfillmentsRequest
                {
                    TrackingInfo = new TrackingInfo { Company = "Post", Number = "LX1" },
                    LineItemsByFulfillmentOrder = new[] { new LineItemsByFulfillmentOrder { FulfillmentOrderId = 31 } },
                };
                var ok = api.CreateFulfillments(request);

                var post = server.Requests[0];
                Assert.Equal("POST", post.Method);
                Assert.Equal("/admin/api/2022-07/fulfillments.json", post.Path);
                var body = JObject.Parse(post.Body)["fulfillment"];
                // The request never sets notify_customer, yet the body carries true.
                Assert.True((bool)body["notify_customer"]);
                // FulfillmentOrderId is serialized under snake_case names inside
                // line_items_by_fulfillment_order.
                Assert.Equal(31, (long)body["line_items_by_fulfillment_order"][0]["fulfillment_order_id"]);
                Assert.True(ok.IsSuccess);
                Assert.Equal(90, ok.fulfillment.id);

                // Changing only the number steers the same handler into its 422 branch.
                request.TrackingInfo.Number = "LX2";
                var failed = api.CreateFulfillments(request);
                Assert.False(failed.IsSuccess);
                // Errors keeps the raw errors array, so the test matches on its text.
                Assert.Contains("closed", failed.Errors.ToString());
            }
        }

        [Fact]
        public void Product_title_filter_is_sent_url_encoded()
        {
            // Every request gets an empty product page, and only the query string is checked.
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"products\":[]}")))
            {
                new ShopifyTools("shop.example").GetProductInfoList(new ProductsListRequest { title = "Salt & Pepper" });

                // The space and the ampersand are percent-encoded as %20 and %26, not as +. The
                // limit is absent because it was left unset.
                Assert.Equal("title=Salt%20%26%20Pepper", server.Requests[0].QueryString);
            }
        }

        [Fact]
        public void Localization_lookup_skips_an_order_the_store_does_not_find()
        {
            // The single GraphQL reply answers under the aliases order1 and order2; order1 is
            // null, as for an order the store does not find.
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"data\":{\"order1\":null,\"order2\":{\"id\":\"gid://shopify/Order/22\",\"localizationExtensions\":{\"edges\":[{\"node\":{\"countryCode\":\"BR\",\"value\":\"123\"}}]}}}}")))
            {
                // Both ids go in one request, and the null alias is dropped from the result
                // instead of producing an empty entry.
                var found = new GraphqlOrder("shop.example", "tok-5").GetLocalizationExtensionsValue(new long[] { 21, 22 });

                var order = Assert.Single(found);
                Assert.Equal("22", order.OrderId);
                // value comes from the node of the first localization edge.
                Assert.Equal("123", order.value);
            }
        }

        [Fact]
        public void A_store_that_keeps_answering_429_is_asked_three_times_and_the_call_returns()
        {
            // Every request gets a 429, so each call has to give up on its own.
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"errors\":\"Exceeded 2 calls per second\"}", 429)))
            {
                // The call runs on a worker task with a 20-second limit, so a retry loop that
                // never ends fails the test instead of hanging it.
                var graphql = System.Threading.Tasks.Task.Run(() => new GraphqlOrder("shop.example", "tok-6").GetLocalizationExtensionsValue(new long[] { 21 }));
                Assert.True(graphql.Wait(20000));
                // When the retries run out, the GraphQL lookup returns an empty list rather than
                // throwing.
                Assert.Empty(graphql.Result);
                var rest = System.Threading.Tasks.Task.Run(() => new ShopifyOrder("shop.example", "tok-6").GetOrder(21));
                Assert.True(rest.Wait(20000));
                // Six requests means three GraphQL attempts plus three REST attempts: each client
                // asks three times and then stops.
                Assert.Equal(6, server.Requests.Count);
            }
        }

        [Fact]
        public void A_tool_made_on_another_thread_for_another_shop_leaves_this_threads_shop_as_it_is()
        {
            // Any path gets the same product, because the test only looks at the header and at the
            // static domain.
            using (var server = new LocalServer(Port, r => LocalServer.Json("{\"product\":{\"id\":5,\"title\":\"Mug\"}}")))
            {
                var tools = new ShopifyTools("mug.example", "tok-a");
                // The second tool is built for another shop on a pool thread and then discarded
                // before this thread makes its call.
                System.Threading.Tasks.Task.Run(() => new ShopifyTools("cup.example", "tok-b")).Wait();
                tools.GetSingleProduct(5);

                // The call still sends tok-a and the static domain is still mug.example, so the
                // domain and token set by a constructor may be seen only on the thread that ran
                // it.
                Assert.Equal("tok-a", server.Requests[0].Headers["X-Shopify-Access-Token"]);
                Assert.Equal("mug.example", ShopifyBase.StoreDomain);
            }
        }

        [Fact]
        public void Order_list_with_a_next_page_is_read_with_its_link_and_each_line_gets_its_product_image()
        {
            // ShopifyOrder reads a line's image from the product itself (products/7.json,
            // image.src), not from the images list used by ShopifyOrderNew.
            using (var server = new LocalServer(Port, r =>
            {
                if (r.Path.EndsWith("/products/7.json"))
                    return LocalServer.Json("{\"product\":{\"id\":7,\"image\":{\"src\":\"a.jpg\"}}}");
                var reply = LocalServer.Json("{\"orders\":[{\"id\":1001,\"line_items\":[{\"id\":1,\"product_id\":7,\"variant_id\":72}]}]}");
                reply.Headers["Link"] = "<http://127.0.0.1:18113/orders-2.json>; rel=\"next\"";
                return reply;
            }))
            {
                var res = new ShopifyOrder("shop.example", "tok-7").GetOrderList(new PullOrderRequestModel { limit = 50, status = "any" });

                Assert.Equal("limit=50&status=any", server.Requests[0].QueryString);
                Assert.Equal(1001, res.orders[0].id);
                // The only line is for product 7, so it takes that product's image, a.jpg.
                Assert.Equal("a.jpg", res.orders[0].line_items[0].productImageurl);
                Assert.True(res.IsNext);
                Assert.Equal("http://127.0.0.1:18113/orders-2.json", res.OrderUrl);
            }
        }

        [Fact]
        public void A_shop_id_the_member_service_has_no_token_for_does_not_take_the_previous_shops_token()
        {
            // The member service answers Status false with no data for any body that mentions
            // 424243, and a token for any other shop id.
            using (var server = new LocalServer(Port, r => r.Path == "/Api/Member/SearchAuthrzeInfo"
                ? LocalServer.Json(r.Body.Contains("424243") ? "{\"Status\":false,\"Data\":null}" : "{\"Status\":true,\"Data\":{\"AccessToken\":\"{\\\"DomainUrl\\\":\\\"mug.example\\\",\\\"Token\\\":\\\"tok-8\\\"}\"}}")
                : LocalServer.Json("{\"product\":{\"id\":5,\"title\":\"Mug\"}}")))
            {
                new ShopifyTools(424241L).GetSingleProduct(5);
                // Requests[0] is the lookup for 424241, and Requests[1] is the product call that
                // used its token.
                Assert.Equal("tok-8", server.Requests[1].Headers["X-Shopify-Access-Token"]);

                // The second tool's lookup finds no token for its shop.
                new ShopifyTools(424243L).GetSingleProduct(5);

                // The new shop id triggers its own lookup instead of reusing the result held for
                // the previous shop.
                Assert.Equal("/Api/Member/SearchAuthrzeInfo", server.Requests[2].Path);
                // Whatever header the second product call carries, it must not be the first shop's
                // token.
                Assert.NotEqual("tok-8", server.Requests[3].Headers["X-Shopify-Access-Token"]);
            }
        }

        [Fact]
        public void Product_images_of_an_order_page_are_read_when_the_answer_carries_a_link_header()
        {
            using (var server = new LocalServer(Port, r =>
            {
                // The reply carries a Link header, which must not stop the product list from being
                // read.
                var reply = LocalServer.Json("{\"products\":[{\"id\":7,\"image\":{\"src\":\"a.jpg\"}},{\"id\":8,\"image\":{\"src\":\"b.jpg\"}}]}");
                reply.Headers["Link"] = "<http://127.0.0.1:18113/products-2.json>; rel=\"next\"";
                return reply;
            }))
            {
                var res = new ShopifyOrderNew("shop.example", "tok-9").GetProductImageList(7, 8);

                // Both product ids go in one comma-separated ids parameter, with fields limited to
                // id and image; the commas are not percent-encoded.
                Assert.Equal("ids=7,8&fields=id,image", server.Requests[0].QueryString);
                // The images come back in reply order.
                Assert.Equal(new[] { "a.jpg", "b.jpg" }, res.products.Select(p => p.image.src));
            }
        }
    }
}
