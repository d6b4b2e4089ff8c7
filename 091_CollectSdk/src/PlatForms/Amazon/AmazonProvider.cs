/*
 * Amazon provider: it claims any URL from which a product id can be taken with the dp/ or
 * gp/product/ patterns. Collect downloads the page and returns one ProductInfo carrying the raw
 * HTML, the id, the URL and the platform type. A private helper rewrites image URLs by removing a
 * size segment before the file extension.
 */
using CollectSdk.Common;
using CollectSdk.AlibabaApi;
using CollectSdk.Model;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace CollectSdk.PlatForms.Amazon
{
    class AmazonProvider : ICollectProvider
    {
        public PlatFormType PlatFormType { get => PlatFormType.Amazon; }

        string imageConver(string imageUrl)
        {
            if (imageUrl == null) { return imageUrl; }
            // Example: abc._SL500_.jpg becomes abc.jpg. The match starts at the first dot that is
            // followed by one run without dots and then .jpg.
            var imgReg = new Regex(@"\.[^\.]+\.jpg");
            if (imgReg.IsMatch(imageUrl))
            {
                return imgReg.Replace(imageUrl, ".jpg");
            }
            else
            {
                imgReg = new Regex(@".+\.([\S]+?\.)\S+$");
                if (imgReg.IsMatch(imageUrl))
                {
                    // For a.b.c.png, the greedy prefix leaves group 1 as c., and string.Replace
                    // removes that text everywhere it occurs, giving a.b.png.
                    return imageUrl.Replace(imgReg.Match(imageUrl).Groups[1].Value, "");
                }
                else
                {
                    return imageUrl;
                }

            }
        }

        public IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data)
        {
            // The page is downloaded before the id is parsed, so a URL without an id still makes
            // the request before GetProductId throws.
            var html = url.HttpGet(null, false, Encoding.UTF8);

            var product = new ProductInfo();
            product.ProductId = GetProductId(url);
            product.BaseInfoHtml = html;
            product.Url = url;
            product.PlatFormType = PlatFormType;
            var result = new List<ProductInfo>();
            result.Add(product);
            return result;
        }

        /// <summary>
        /// Each pattern captures the path segment after dp/ or gp/product/ up to the next slash;
        /// .../dp/B00H76JO8Q yields B00H76JO8Q.
        /// </summary>
        public string[] aaa = new string[] { @"dp\/([^/]+)", @"gp\/product\/([^/]+)" };
        public string GetProductId(string url)
        {
            //https://www.amazon.cn/iPhone-6s-Plus-%E5%B0%8F%E5%B7%B2Plus-32GB/dp/B00H76JO8Q
            //https://www.amazon.cn/gp/product/B00JXM8QZE
            var id = Helper.GetProductId(url, aaa);
            // An empty or whitespace result becomes an exception, so a product is never returned
            // without an id.
            if (!string.IsNullOrWhiteSpace(id))
            {
                return id;
            }
            else
            {
                throw new Exception("产品id解析失败");
            }
        }

        public bool IsSupport(string url)
        {
            // The host is not checked, so any URL containing a dp/ or gp/product/ segment is
            // claimed by this provider.
            var pid = Helper.GetProductId(url, aaa);
            if (!string.IsNullOrWhiteSpace(pid))
            {
                return true;
            }
            return false;
        }
    }
}
