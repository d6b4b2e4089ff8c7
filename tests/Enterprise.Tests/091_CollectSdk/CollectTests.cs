/*
 * Exercises CollectSdk: choosing a platform from a product URL, fetching the page from
 * LocalServer, reading the product id and title, passing the caller's headers, decoding a GB2312
 * page, and signing 1688 Open API URLs with HMAC-SHA1. Each test URL puts the marketplace host
 * inside the path under Root. Platform and id are then read from the URL text while the request
 * still reaches the local server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using CollectSdk;
using CollectSdk.AlibabaApi;
using CollectSdk.Common;
using CollectSdk.Exceptions;
using Xunit;

namespace Enterprise.Tests.Collect
{
    /// <summary>
    /// Collecting pages from a local server on port 18091 (also the 1688 host in appSettings).
    /// </summary>
    public class CollectTests
    {
        private const string Root = "http://127.0.0.1:18091/";

        [Fact]
        public void CollectByUrl_PicksLazadaFetchesThePageAndReadsTitleAndId()
        {
            using (var server = new LocalServer(18091, r => (200, "<meta name=\"og:title\" content=\"Blue Cup\"/>")))
            {
                // Lazada is chosen from lazada.sg in the URL text, and the id is the number in the
                // i123 part, not the s456 part.
                var url = Root + "www.lazada.sg/products/blue-cup-i123-s456.html";

                var product = CollectManager.Collect(url).Single();

                Assert.Equal("/www.lazada.sg/products/blue-cup-i123-s456.html", server.Requests.Single().Path);
                Assert.Equal(PlatFormType.Lazada, CollectManager.GetPlatForm(url));
                Assert.Equal(("123", "Blue Cup", PlatFormType.Lazada), (product.ProductId, product.Title, product.PlatFormType));
                Assert.Contains("og:title", product.BaseInfoHtml);
            }
        }

        [Fact]
        public void CollectByType_SendsTheCallersHeadersAndDecodesByCharset()
        {
            var gbk = Encoding.GetEncoding("GB2312");
            // LocalServer encodes the reply in GB2312, so the product HTML equals the original
            // text only when the SDK decodes it with that charset rather than UTF-8.
            using (var server = new LocalServer(18091, r => (200, "\u6807\u9898"), gbk))
            {
                var url = Root + "item.taobao.com/item.htm?id=555";

                // The platform is given explicitly here, and the id is read from the id=555 query
                // parameter.
                var product = CollectManager.Collect(PlatFormType.TaoBao, url, new Dictionary<string, string> { { "Cookie", "t=1" } }).Single();

                Assert.Equal("t=1", server.Requests.Single().Headers["Cookie"]);
                Assert.Equal(("555", "\u6807\u9898"), (product.ProductId, product.BaseInfoHtml));
            }
        }

        [Fact]
        public void AlibabaApiUrl_SignsPathAndSortedParametersWithHmacSha1()
        {
            var api = new AlibabaApiUrl("alibaba.product.get", "param2", "1", "com.alibaba.product");

            var url = api.UrlStringSign("tok", new Dictionary<string, string> { { "productId", "42" } });

            Assert.StartsWith(Root + "openapi/param2/1/com.alibaba.product/alibaba.product.get/" + Helper.AppKey + "?", url);
            var query = HttpUtility.ParseQueryString(new Uri(url).Query);
            Assert.Equal(("42", "tok"), (query["productId"], query["access_token"]));
            // The signing base is the URL path from param2 through the app key, then each
            // parameter's name and value in ordinal key order. The order is _aop_timestamp,
            // access_token, productId, because an underscore sorts before lowercase letters.
            var factor = "param2/1/com.alibaba.product/alibaba.product.get/" + Helper.AppKey + "_aop_timestamp" + query["_aop_timestamp"] + "access_tokentokproductId42";
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(Helper.AppSecret)))
            {
                // The expected signature is uppercase hex without dashes.
                Assert.Equal(BitConverter.ToString(hmac.ComputeHash(Encoding.UTF8.GetBytes(factor))).Replace("-", ""), query["_aop_signature"]);
            }
        }

        [Fact]
        public void UnsupportedOrUnparsableUrls_Throw()
        {
            // A host of no known platform throws NotSupportException whether the platform is
            // detected or named; a Lazada URL without an id pattern throws a plain Exception.
            Assert.Throws<NotSupportException>(() => CollectManager.Collect("http://shop.example/item/1"));
            Assert.Throws<NotSupportException>(() => CollectManager.Collect(PlatFormType.AliExpress, "http://shop.example/item/1"));
            Assert.Throws<Exception>(() => CollectManager.GetProductId("http://www.lazada.sg/products/no-id.html"));
        }
    }
}
