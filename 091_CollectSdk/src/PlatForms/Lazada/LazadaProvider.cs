using CollectSdk.AlibabaApi;
using CollectSdk.Common;
using CollectSdk.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace CollectSdk.PlatForms.Lazada
{
    class LazadaProvider : ICollectProvider
    {
        public PlatFormType PlatFormType { get => PlatFormType.Lazada; }

        public IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data)
        {
            var body = url.HttpGet(null, false, Encoding.UTF8);

            var product = new ProductInfo();
            // Requires name before content inside the meta tag. When nothing matches, Title stays
            // unset and collection still succeeds.
            var titleReg = new Regex(@"name=""og:title""[\s]+content=""([^""]+)""");
            if (titleReg.IsMatch(body))
            {
                product.Title = titleReg.Match(body).Groups[1].Value;
            }
            product.ProductId = GetProductId(url);
            product.Url = url;
            product.BaseInfoHtml = body;
            product.PlatFormType = PlatFormType;
            var result = new List<ProductInfo>();
            result.Add(product);
            return result;
        }

        public string GetProductId(string url)
        {
            // For ...-i123456-s789.html the capture is 123456; the digits must be followed by a
            // dash or by html.
            var id = Helper.GetProductId(url, new string[] { @"-i(\d+)(-|.html)" });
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

            var reg = new Regex(@"www.lazada[^/]+?/products");
            if (reg.IsMatch(url))
            {
                return true;
            }

            return false;
        }
    }
}
