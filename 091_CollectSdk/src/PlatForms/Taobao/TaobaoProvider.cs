/*
 * Taobao provider: Collect downloads an item page, forwarding the caller's data dictionary to
 * HttpGet. It returns one ProductInfo with the raw HTML and the id from the id query parameter;
 * other URLs yield an empty list. IsSupport returns false, so this provider is reached only
 * through the platform-type overload. The private helpers read SKU prices and property values from
 * the page's skuMap script block and its property list items, collect gallery image URLs, and
 * split colon-separated attribute lists into a dictionary.
 */
using CollectSdk.AlibabaApi;
using CollectSdk.Common;
using CollectSdk.Model;
using HtmlAgilityPack;
using Microsoft.JScript;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CollectSdk.PlatForms.Taobao
{
    class TaobaoProvider : ICollectProvider
    {
        public PlatFormType PlatFormType { get => PlatFormType.TaoBao; }
        
        public IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data)
        {
            var result = new List<ProductInfo>();
            // A URL without .taobao.com/item.htm yields an empty list rather than an exception,
            // and no request is made.
            if (url.Contains(".taobao.com/item.htm"))
            {
                // The id is parsed before the download, so a URL lacking a usable id= throws
                // without making a request.
                var productId = GetProductId(url);
                var html = url.HttpGet(data, false, null);
                var product = new ProductInfo();
                product.Url = url;
                product.PlatFormType = this.PlatFormType;
                product.ProductId = productId;
                product.BaseInfoHtml = html;
                result.Add(product);
            }
            return result;
        }
        
        #region 辅助方法
        /// <summary>
        /// 从 skuMap 获取 sku 价格列表
        /// </summary>
        /// <param name="html"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        ProductPricePropertyInfo[] GetSkuPriceList(string html, HtmlDocument doc)
        {
            // Work is limited to the text from the first skuMap to the first }); after it. Null is
            // returned when either marker is missing.
            var index = html.IndexOf("skuMap");
            if (index == -1)
            {
                return null;
            }
            var li = html.IndexOf("});", index);

            if (li > index)
            {

                var stemp = html.Substring(index, li - index);
                // Each match is one SKU. Group 1 is the property key, such as ;10:1;20:2;, and ids
                // may be negative. Group 3 is the price, which needs some character between two
                // digit runs, so 99.00 matches and 99 does not.
                var reg = new Regex(@"\"";((-?\d+:-?\d+;)+)\"":[^{]+{[^}]+""price"" : ""(\d+.\d+)""[^}]+}", RegexOptions.Singleline);
                var list = reg.Matches(stemp);

                if (list.Count <= 0)
                {
                    // Fallback for text where the key has no leading quote-semicolon and the
                    // spacing around the price colon varies.
                    reg = new Regex(@"((-?\d+:-?\d+;)+)\"":[\r\n\s]*{[^}]*""price""\s?:\s?""(\d+.\d+)""[^}]+}", RegexOptions.Singleline);
                    list = reg.Matches(stemp);
                }

                if (list.Count > 0)
                {
                    // Property list items are looked up under J_isku, or under J_DetailMeta when
                    // J_isku is absent. With neither, properties keep only their ids.
                    var idomAttr = doc.GetElementbyId("J_isku");

                    if (idomAttr == null)
                    {
                        idomAttr = doc.GetElementbyId("J_DetailMeta");
                    }

                    ProductPricePropertyInfo[] priceList = new ProductPricePropertyInfo[list.Count];
                    // Cache of properties created so far. An id:value pair shared by several SKUs
                    // yields one ProductPropertyInfo object referenced from each SKU's array, so
                    // changing it changes it for every SKU.
                    var prosInfos = new List<ProductPropertyInfo>();


                    for (var i = 0; i < priceList.Length; i++)
                    {

                        priceList[i] = new ProductPricePropertyInfo();
                        // Example: a matched price of 12.40 is stored as 12.40 / 6.2 = 2.0.
                        priceList[i].Price = double.Parse(list[i].Groups[3].Value) / 6.2;

                        // The key ;10:1;20:2; splits into 10, 1, 20, 2, giving two id/value pairs.
                        // A leftover odd token is dropped by the integer division.
                        var sarr = list[i].Groups[1].Value.Split(new char[] { ':', ';' }, StringSplitOptions.RemoveEmptyEntries);
                        var propInfos = new ProductPropertyInfo[sarr.Length / 2];
                        for (var j = 0; j < propInfos.Length; j++)
                        {
                            var id = Int64.Parse(sarr[j * 2]);
                            var valueId = Int64.Parse(sarr[j * 2 + 1]);
                            var prop = prosInfos.FirstOrDefault(prop2 => prop2.PropertyId == id && prop2.PropertyValueId == valueId);
                            if (prop == null)
                            {
                                prop = new ProductPropertyInfo();
                                prop.PropertyId = id;
                                prop.PropertyValueId = valueId;

                                if (idomAttr != null)
                                {
                                    // An XPath starting with // is evaluated from the document
                                    // root, so this finds the li with data-value 10:1 anywhere in
                                    // the page, not only under the chosen container.
                                    var node = idomAttr.SelectSingleNode(string.Format("//li[@data-value='{0}:{1}']", id, valueId));
                                    var nodeHtml = node == null ? null : node.InnerHtml.ToString();
                                    if (node != null)
                                    {

                                        // The name is read from the parent list's data-property
                                        // only for the first value of a property id; later values
                                        // of the same id copy that name.
                                        var prop2 = prosInfos.FirstOrDefault(prop3 => prop3.PropertyId == id);
                                        if (prop2 == null)
                                        {
                                            var attr = node.ParentNode.Attributes["data-property"];
                                            if (attr != null) prop.PropertyName = node.ParentNode.Attributes["data-property"].Value;
                                        }
                                        else
                                        {
                                            prop.PropertyName = prop2.PropertyName;
                                        }
                                        // The value text and image are read from the item's child
                                        // anchor.
                                        node = node.SelectSingleNode("a");
                                        prop.PropertyValue = node.InnerText.Trim();
                                        var imgAttr = node.Attributes["href"];
                                        if (imgAttr != null)
                                        {
                                            var valStr = imgAttr.Value;
                                            // A href of # leaves AttrValueImage null so the
                                            // background fallback below runs. A javascript href
                                            // takes url(...) from the item markup. Any other href
                                            // is used as the image address.
                                            if (valStr != "#")
                                            {
                                                if (valStr.Contains("javascript"))
                                                {
                                                    var reg2 = new Regex(@"url[\r\n\s\t]*\(([^\)]+)\)", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);
                                                    if (reg2.IsMatch(nodeHtml))
                                                    {
                                                        prop.AttrValueImage = "http:" + reg2.Match(nodeHtml).Groups[1].Value.ToString();
                                                    }
                                                    else
                                                    {
                                                        // Empty string rather than null, so the background
                                                        // fallback below is skipped for this value.
                                                        prop.AttrValueImage = string.Empty;
                                                    }
                                                }
                                                else
                                                {
                                                    prop.AttrValueImage = valStr;
                                                }
                                            }
                                            if (prop.AttrValueImage == null)
                                            {
                                                // Searches the container markup for the value id
                                                // followed by a quote, the tag end and an anchor
                                                // whose style has background:url(...). The captured
                                                // address is stored without adding a scheme.
                                                var patten = prop.PropertyValueId.ToString()+ @"""[^>]*?>[\r\n\s]+<a.*?background:url\(([^\)]+)";
                                                var reg2 = new Regex(patten, RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);
                                                if (reg2.IsMatch(idomAttr.InnerHtml))
                                                {
                                                    prop.AttrValueImage = reg2.Match(idomAttr.InnerHtml).Groups[1].Value;
                                                }
                                            }

                                        }

                                    }
                                }
                                // Added only when newly created, so the cache holds each id:value
                                // pair once.
                                prosInfos.Add(prop);
                            }

                            propInfos[j] = prop;
                        }

                        priceList[i].PropertyInfos = propInfos;

                    }
                    // One entry per SKU match, in the order the matches occur in the script text.
                    return priceList;
                }
            }

            return null;
        }

        string[] GetImgUrl(HtmlNode hn)
        {
            if (hn == null) return null;
            var reg = new Regex(@"(?<=\.jpg).+?$");
            var liarr = new List<string>();
            // Only direct li children are read, each expected to hold its image at div/a/img.
            var lilist = hn.SelectNodes("li");
            foreach (var liItem in lilist)
            {
                var imgNode = liItem.SelectSingleNode("div/a/img");
                if (imgNode != null)
                {
                    // data-src is preferred over src. Its value gets an http: prefix unless it
                    // already contains http: or https:.
                    var src = imgNode.Attributes["data-src"];
                    if (src != null)
                    {
                        var srvalue = src.Value;
                        if (!srvalue.Contains("http:") && !srvalue.Contains("https:")) srvalue = "http:" + srvalue;
                        srvalue = reg.Replace(srvalue, "");
                        liarr.Add(srvalue);
                    }
                    else
                    {
                        src = imgNode.Attributes["src"];
                        if (src != null)
                        {
                            var srvalue = src.Value;
                            // This branch adds the prefix whenever the value does not contain
                            // http:.
                            if (!srvalue.Contains("http:")) srvalue = "http:" + srvalue;
                            srvalue = reg.Replace(srvalue, "");
                            liarr.Add(srvalue);
                        }
                    }


                }
            }
            var imgs = new string[liarr.Count];
            for (var i = 0; i < liarr.Count(); i++)
            {
                imgs[i] = liarr[i];
            }
            return imgs;
        }

        Dictionary<string, string> GetCustomeAttr(HtmlNode hn)
        {
            // Any exception, for example a duplicate attribute name making Add throw, or a node
            // without ul/li items, makes the result null rather than a partial dictionary.
            try
            {
                var attributes = new Dictionary<string, string>();
                var lilist = hn.SelectNodes("ul/li");
                foreach (var liItem in lilist)
                {
                    var defval = liItem.InnerHtml;
                    defval = Helper.HtmlDecode(defval);
                    // Splits on the ASCII colon only. brand:X gives key brand and value X; for
                    // a:b:c the value is b and c is dropped; items without a colon are skipped.
                    var defvals = defval.Split(':');
                    if (defvals.Length < 2)
                    {
                        continue;
                    }
                    attributes.Add(defvals[0], defvals[1]);
                }
                return attributes;

            }
            catch
            {
                return null;
            }
        }
        #endregion
        public string GetProductId(string url)
        {
            // The id must follow a non-word character, so ?id=123 or &id=123 gives 123, while
            // itemid=123 does not match.
            var id = Helper.GetProductId(url, new string[] { @"\Wid=(\d+)" });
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
            return false;
        }
    }
}
