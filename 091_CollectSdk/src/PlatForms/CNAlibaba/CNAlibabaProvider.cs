/*
 * 1688 provider: it claims offer-page URLs and collects without downloading anything. It returns
 * one ProductInfo that holds only the URL, the numeric id parsed from it, and the platform type.
 */
using CollectSdk.AlibabaApi;
using CollectSdk.Common;
using CollectSdk.Model;
using HtmlAgilityPack;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CollectSdk.PlatForms.CNAlibaba
{
    class CNAlibabaProvider : ICollectProvider
    {
        const string imgHost = "https://cbu01.alicdn.com/";

        public PlatFormType PlatFormType { get => PlatFormType.CNAlibaba; }

        public IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data)
        {
            // The id is parsed first, so an unparseable URL throws before any result is built.
            var productId = GetProductId(url);
            var result = new List<ProductInfo>();
            var product = new ProductInfo();
            product.Url = url;
            product.ProductId = productId;
            product.PlatFormType = PlatFormType;
            result.Add(product);
            return result;
        }

        public string GetProductId(string url)
        {
            var id = Helper.GetProductId(url, new string[] { @"/(\d+).html" });
            if (!string.IsNullOrWhiteSpace(id))
            {
                return id;
            }
            else
            {
                throw new Exception("产品id解析失败");
            }
        }

        /// <summary>
        /// A match at position 0 is not counted, so the .1688.com/offer marker must appear after
        /// some prefix such as the scheme and subdomain.
        /// </summary>
        public bool IsSupport(string url)
        {
            //https://detail.1688.com/offer/545618023704.html?
            if (url.IndexOf(".1688.com/offer") > 0)
            {
                return true;
            }

            return false;
        }
    }
}
