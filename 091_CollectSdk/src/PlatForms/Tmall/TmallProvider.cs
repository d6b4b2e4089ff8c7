/*
 * Tmall provider registered under PlatFormType.Tmall. IsSupport returns false, so it is reachable
 * only by platform type, and the id comes from the id query parameter. Static helpers parse a
 * page: a single price from skuMap with a servePrice fallback, per-SKU prices and properties from
 * the skuMap script block matched to the page's property list items, gallery image URLs from list
 * items, and colon-separated attribute lists.
 */
using CollectSdk.AlibabaApi;
using CollectSdk.Common;
using CollectSdk.Model;
using Newtonsoft.Json;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace CollectSdk.PlatForms.Tmall
{
    class TmallProvider : ICollectProvider
    {
        public PlatFormType PlatFormType { get => PlatFormType.Tmall; }

        public IEnumerable<ProductInfo> Collect(string url, Dictionary<string, string> data)
        {

            var products = new List<ProductInfo>();
            if (url.Contains(".tmall.com/item"))
            {

            }

            return products;

        }

        #region 辅助方法
        /// <summary>
        /// 从 skuMap 获取价格
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        static double GetPrice(string content)
        {
            try
            {
                // Takes the first price value after a quoted skuMap key that opens an object:
                // "skuMap":{";1:2;":{"price":"19.90" gives 19.90. Singleline lets the lazy gap
                // span line breaks.
                var reg = new Regex(@"skuMap"":{.*?price""\s?:\s?""(.*?)""", RegexOptions.Singleline | RegexOptions.Multiline);
                var match = reg.Match(content);
                string price = match.Groups[1].Value;
                if (!string.IsNullOrEmpty(price))
                {
                    return Convert.ToDouble(price);
                }
                else
                {
                    // When skuMap yields no price, reads the digits and dots that directly follow
                    // servePrice":".
                    var reg2 = new Regex(@"(?<=servePrice"":"")[\d\.]+(?="")", RegexOptions.Singleline | RegexOptions.Multiline); ;
                    var price2 = reg2.Match(content).Value;
                    if (!string.IsNullOrEmpty(price2))
                    {
                        return Convert.ToDouble(price2);
                    }
                    else
                    {
                        // Zero means neither pattern found a price.
                        return 0.00;
                    }
                }
            }
            catch
            {
                // A conversion failure also returns zero, so a zero result does not distinguish a
                // missing price from an unparseable one.
                return 0.00;
            }
        }

        static string[] GetImgUrlForTamall(HtmlNode hn)
        {
            // A null node gives null. Otherwise each direct li contributes the src of its a/img,
            // with http: prepended when the value lacks http:.
            if (hn == null) return null;

            var liarr = new List<string>();
            var lilist = hn.SelectNodes("li");
            foreach (var liItem in lilist)
            {
                var imgNode = liItem.SelectSingleNode("a/img");
                if (imgNode != null)
                {
                    var src = imgNode.Attributes["src"];
                    if (src != null)
                    {
                        var srvalue = src.Value;
                        var reg = new Regex(@"(?<=\.jpg).+?$");
                        //去掉 .jpg 后面的尺寸后缀（如 _60x60.jpg），获取原图地址
                        if (!srvalue.Contains("http:")) srvalue = "http:" + srvalue;
                        srvalue = reg.Replace(srvalue, "");
                        liarr.Add(srvalue);
                    }
                }
            }
            return liarr.ToArray();
        }

        static Dictionary<string,string> GetCustomeAttrForTamall(HtmlNode hn)
        {
            try
            {
                var attributes = new Dictionary<string, string>();
                // Unlike the Taobao variant, li items are read directly under the node rather than
                // under a ul child. Any exception, such as a duplicate name, makes the result
                // null.
                var lilist = hn.SelectNodes("li");
                foreach (var liItem in lilist)
                {
                    var defval = liItem.InnerHtml;
                    defval = Helper.HtmlDecode(defval);
                    // For a:b:c the key is a and the value b; items without a colon are skipped.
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

        static ProductPricePropertyInfo[] GetSkuPriceList(string html, HtmlDocument doc)
        {
            // Scope is the text from the first skuMap to the first }); after it; a missing marker
            // returns null.
            var index = html.IndexOf("skuMap");
            if (index == -1)
            {
                return null;
            }
            var li = html.IndexOf("});", index);

            if (li > index)
            {

                var stemp = html.Substring(index, li - index);
                // Property ids here are digits only, so a key with a negative id such as ;-1:2; is
                // not matched, unlike the Taobao variant. Group 1 is the key and group 3 the
                // price.
                var reg = new Regex(@"\"";((\d+:\d+;)+)\"":[^{]+{[^}]+""price"" : ""(\d+.\d+)""[^}]+}", RegexOptions.Singleline);
                var list = reg.Matches(stemp);

                if (list.Count <= 0)
                {
                    // Fallback for keys without a leading quote-semicolon and with varied spacing
                    // around the price colon.
                    reg = new Regex(@"((\d+:\d+;)+)\"":[\r\n\s]*{[^}]*""price""\s?:\s?""(\d+.\d+)""[^}]+}", RegexOptions.Singleline);
                    list = reg.Matches(stemp);
                }
                if (list.Count > 0)
                {
                    // J_isku is preferred and J_DetailMeta is the fallback. With neither,
                    // properties carry only their ids.
                    var idomAttr = doc.GetElementbyId("J_isku");

                    if (idomAttr == null)
                    {
                        idomAttr = doc.GetElementbyId("J_DetailMeta");
                    }

                    ProductPricePropertyInfo[] priceList = new ProductPricePropertyInfo[list.Count];
                    // Cache that makes SKUs sharing an id:value pair reference the same
                    // ProductPropertyInfo object.
                    var prosInfos = new List<ProductPropertyInfo>();


                    for (var i = 0; i < priceList.Length; i++)
                    {

                        priceList[i] = new ProductPricePropertyInfo();
                        // Example: a matched price of 31.00 is stored as 31.00 / 6.2 = 5.0.
                        priceList[i].Price = double.Parse(list[i].Groups[3].Value) / 6.2;

                        // ;31661:1;20509:2; splits into four tokens and so two id/value pairs; an
                        // odd leftover token is ignored.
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
                                    // The // prefix searches the whole document for the matching
                                    // data-value, not just the container.
                                    var node = idomAttr.SelectSingleNode(string.Format("//li[@data-value='{0}:{1}']", id, valueId));
                                    var nodeHtml = node == null ? null : node.InnerHtml.ToString();
                                    if (node != null)
                                    {

                                        // Only the first value seen for a property id reads
                                        // data-property from its parent list; later values reuse
                                        // that name.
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
                                        // The displayed value and any image come from the child
                                        // anchor of the list item.
                                        node = node.SelectSingleNode("a");
                                        prop.PropertyValue = node.InnerText.Trim();
                                        var imgAttr = node.Attributes["href"];
                                        if (imgAttr != null)
                                        {
                                            var valStr = imgAttr.Value;
                                            // A href of # leaves the image null for the background
                                            // fallback; a javascript href is scanned for url(...);
                                            // any other href is the image itself.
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
                                                        // Set to empty, not null, which keeps the background
                                                        // fallback from running.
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
                                                // Looks in the container markup for the value id, a
                                                // quote, the tag end and an anchor styled with
                                                // background:url(...), and stores the captured
                                                // address as found.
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
                                // Only new properties are cached, so each id:value pair appears
                                // once.
                                prosInfos.Add(prop);
                            }

                            propInfos[j] = prop;
                        }

                        priceList[i].PropertyInfos = propInfos;

                    }
                    // Entries follow the order of the SKU matches in the script text.
                    return priceList;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// For detail.tmall.com/item.htm?id=526666538544&amp;ns=1 the capture is 526666538544. The
        /// id must follow ? or &amp;, so a parameter such as itemid= does not match.
        /// </summary>
        public string GetProductId(string url)
        {
            //https://detail.tmall.com/item.htm?id=526666538544&ns=1&sku_properties=31661:121350417
            var id = Helper.GetProductId(url, new string[] { @"[?&]id=(\d+)" });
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
