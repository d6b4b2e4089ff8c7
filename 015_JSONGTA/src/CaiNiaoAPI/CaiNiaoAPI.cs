/*
 * Wraps a remote logistics gateway's HTTP API: authorization, merchant user lookup, cloud label
 * print data, consignment of warehouse orders, and package and handover queries. Most calls follow
 * one path: a payload is built, either as an anonymous object or as JSON text hand-assembled with
 * GenParameters and StringEncode. SetParam then signs it with the app secret, PostUrl posts it to
 * apiUrl with the shared _heards headers, and the reply is parsed as a JObject whose "success"
 * value decides between mapping the result and throwing errorMsg. Token exchange differs: it is a
 * GET signed with a hex MD5. The gateway methods take an access token such as one returned by
 * GetAccessToken, and all shared state is static constants plus Logger.
 */
using JSON.GTA.Entity.CaiNiao;
using NPOI.HPSF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace JSON.GTA.CaiNiaoAPI
{
    public class CaiNiaoAPI
    {
        #region 构造函数
        /// <summary>
        /// Holds the one instance handed out by Create; the class has no instance fields, so every
        /// instance would behave the same.
        /// </summary>
        private static CaiNiaoAPI _caiNiaoAPI;
        private CaiNiaoAPI()
        {
        }

        /// <summary>
        /// Lazily builds the instance on first call and returns the same object afterwards; the
        /// private constructor forces callers through here.
        /// </summary>
        public static CaiNiaoAPI Create()
        {
            if (_caiNiaoAPI == null) _caiNiaoAPI = new CaiNiaoAPI();
            return _caiNiaoAPI;
        }
        #endregion

        #region 终端授权
        /// <summary>
        /// 终端商授权菜鸟
        /// </summary>
        public static void OpenAuthorizeUri()
        {
            // The grant page gets the app key, the "json" ext flag and the redirect page to which
            // the granted access code is returned.
            string uri = "http://lcp.cloud.cainiao.com/permission/isv/grantpage.do?" +
                           "isvAppKey=" + AppKey +
                           "&ext=json" +
                           "&redirectUrl=" + RedirectUrl;
            // The grant URL is nested as the goto value inside an already percent-encoded
            // return_url, so it must be encoded twice to survive both levels of decoding; encoding
            // it once would let its own & separators split the outer query.
            uri = "https://login.aliexpress.com/?return_url=http%3A%2F%2Flogin.aliexpress.com%2FopenLogin.htm%3Fgoto%3D" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(uri));
            JSON.GTA.Utilities.WebUtility.OpenUrl(uri);
        }


        /// <summary>
        /// Single gateway endpoint for every POST; the msg_type field that SetParam writes selects
        /// the operation, not the path.
        /// </summary>
        const string apiUrl = "http://link.cainiao.com/gateway/link.do";
        const string AppKey = "YOUR_APP_KEY";
        const string Ext = "json";
        const string AppSecretKey = "YOUR_APP_SECRET";
        const string RedirectUrl = "http://www.shop-portal.example/Login/apilogin.aspx";
        /// <summary>
        /// Shared by DownloadStringUrl and PostUrl to record each request and, for POSTs, the
        /// response body.
        /// </summary>
        public static ILog Logger = LogProvider.GetCurrentClassLogger();
        /// <summary>
        /// 获取授权
        /// </summary>
        /// <param name="accessCode">授权码</param>
        /// <returns></returns>
        public CaiNiaoAccount[] GetAccessToken(string accessCode)
        {
            // The exchange signature is the lowercase hex MD5 of "accessCode,AppKey,AppSecretKey"
            // joined with commas in exactly that order; changing the order or the separator gives
            // a different hash.
            string sign = StringToMd5(accessCode + "," + AppKey + "," + AppSecretKey, Encoding.UTF8);
            string url = "https://lcp.cloud.cainiao.com/api/permission/exchangeToken.do?"
                + "accessCode=" + accessCode + "&isvAppKey=" + AppKey + "&sign=" + sign;
            // Plain GET with no extra headers; all parameters travel in the query string.
            string resp = DownloadStringUrl(url, null);
            var respJoinObject = Newtonsoft.Json.JsonConvert.DeserializeObject(resp) as Newtonsoft.Json.Linq.JObject;
            // Upper-casing makes the check accept "true" in any letter case.
            if (respJoinObject.Value<string>("success").ToUpper() == "TRUE")
            {
                Newtonsoft.Json.Linq.JArray tokens = respJoinObject.Value<Newtonsoft.Json.Linq.JArray>("accessTokens");
                // One account per entry of accessTokens, in response order; an empty array yields
                // an empty result rather than an error.
                CaiNiaoAccount[] accounts = new CaiNiaoAccount[tokens.Count];
                for (int i = 0; i < accounts.Length; i++)
                {
                    accounts[i] = new CaiNiaoAccount();
                    accounts[i].AccessToken = tokens[i].Value<string>("accessToken");
                    accounts[i].ApiId = tokens[i].Value<string>("apiId");
                    accounts[i].GrantBy = tokens[i].Value<string>("grantBy");
                    // expireDate arrives as milliseconds since 1970-01-01 and is converted by
                    // ConverToDateTime.
                    accounts[i].ExpireDate = ConverToDateTime(tokens[i].Value<long>("expireDate"));
                }
                return accounts;
            }
            else
            {
                string message = respJoinObject.Value<string>("errorMsg");
                // This one known gateway message is replaced with a localized "invalid
                // authorization code" text; any other errorMsg is rethrown as is.
                if (message.Contains("There no valid AccessToken for accessCode"))
                    throw new Exception("输入的授权码无效");
                else
                    throw new Exception(message);
            }
        }
        /// <summary>
        /// Epoch base for ConverToDateTime; it has DateTimeKind.Unspecified, so results carry no
        /// time zone.
        /// </summary>
        static readonly DateTime startDate = new DateTime(1970, 1, 1);

        /// <summary>
        /// Adds the value as milliseconds to the epoch with no zone shift, e.g. 86400000 gives
        /// 1970-01-02 00:00:00 and 1500 gives 00:00:01.5 on 1970-01-01.
        /// </summary>
        internal static DateTime ConverToDateTime(long value)
        {
            return startDate.AddMilliseconds(value);
        }


        #endregion

        #region 获取菜鸟系统用户名
        /// <summary>
        /// 获取菜鸟系统用户名
        /// </summary>
        /// <param name="caiNiaoID">平台的用户ID</param>
        /// <param name="accessToken">终端商的accesstoken</param>
        /// <returns></returns>
        public string GetCnUser(string caiNiaoID, string accessToken)
        {
            // Asks the gateway to resolve a platform user ID, tagged with source "AE", to its user
            // record.
            var param = new { source = "AE", userId = caiNiaoID };
            // Unlike the other gateway calls, this one is sent with to_code "CNUSER" instead of
            // the default "cgop".
            var parpamObj = SetParam(param, accessToken, CaiNiaoApiId.CNUSER_GET_MERCHANT_USER.ToString(), "CNUSER");
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
            // On success only the "nick" field is returned; a failed call throws its errorMsg.
            if (jsonObj.Value<string>("success") == "true")
            {
                return jsonObj.Value<string>("nick");
            }
            else
                throw new Exception(jsonObj.Value<string>("errorMsg"));
        }


        #endregion

        #region 云打印面单
        /// <summary>
        /// Builds, for one order, the JSON array of product lines ({imageUrl, content}) that the
        /// label shows; the text layout matches GetPrintData's but no request is sent.
        /// </summary>
        public string GetPrintDataString(CaiNiaoPrintSetting setting, CaiNiaoPrintOrder item)
        {
            // Detail lines are produced only when a detail format is chosen and Priew is the
            // string "false"; any other Priew value, or format None, yields no lines.
            var isDetail = setting.PrintDetailFormat != CaiNiaoPrintTempl.None && setting.Priew == "false";

            // Stays empty when isDetail is false, so the method then returns "[]".
            ArrayList orders = new ArrayList();
            if (isDetail)
            {
                foreach (PrintOrderProduct product in item.OrderProducts)
                {
                    string detailDesc = string.Empty;
                    switch (setting.PrintDetailFormat)
                    {
                        case CaiNiaoPrintTempl.NameAndSku:
                            detailDesc = string.Format("产品名:{0}####SKU:{1}####规格:{2}####数量:{3} {4}", product.ProductName, product.Sku, product.AnalyzeSku, product.Quantity, product.Unit);
                            break;
                        case CaiNiaoPrintTempl.TradeNameAndSku:
                            detailDesc = string.Format("报关品名:{0} {1}####SKU:{2}####规格:{3}####数量:{4} {5}", product.TradeNameCN, product.TradeNameEN, product.Sku, product.AnalyzeSku, product.Quantity, product.Unit);
                            break;
                        case CaiNiaoPrintTempl.InventoryAndSku:
                            detailDesc = string.Format("库存简述:{0}####仓位:{1}####SKU:{2}####规格:{3}####数量:{4} {5}", product.InventoryName, product.InventoryPositions, product.Sku, product.AnalyzeSku, product.Quantity, product.Unit);
                            break;
                        case CaiNiaoPrintTempl.TradeNameAndRemark:
                            detailDesc = string.Format("报关品名:{0} {1}####SKU:{2}####规格:{3}####产品备注:{4}####数量:{5} {6}", product.TradeNameCN, product.TradeNameEN, product.Sku, product.AnalyzeSku, product.Remark, product.Quantity, product.Unit);
                            break;
                        case CaiNiaoPrintTempl.CustomTemplate:
                            // Placeholders are replaced in chain order: product values first, then
                            // newlines become "####", the line separator the fixed formats also
                            // use, then print time, shop name and order ID. Newlines inside
                            // product values are therefore converted, while those in the shop name
                            // or order ID are not. A null Price removes its placeholder, since
                            // Replace with a null new value deletes the match.
                            detailDesc = setting.TmplContent.Replace(Keywords.ProductRemark, product.Remark)
                                                            .Replace(Keywords.ProductAttr, product.AnalyzeSku)
                                                            .Replace(Keywords.ProductID, product.ProductID)
                                                            .Replace(Keywords.ProductName, product.ProductName)
                                                            .Replace(Keywords.ProductQuantity, product.Quantity.ToString())
                                                            .Replace(Keywords.ProductSku, product.Sku)
                                                            .Replace(Keywords.ProductUnit, product.Unit)
                                                            .Replace(Keywords.InventoryName, product.InventoryName)
                                                            .Replace(Keywords.InventoryPositions, product.InventoryPositions)
                                                            .Replace(Keywords.TradeNameCN, product.TradeNameCN)
                                                            .Replace(Keywords.TradeNameEN, product.TradeNameEN)
                                                            .Replace(Keywords.ProductUnitPrice, product.Price?.ToString())
                                                            .Replace(Keywords.SendLogistics, product.SendLogistics)
                                                            .Replace(Environment.NewLine, "####")
                                                            .Replace(Keywords.PrintLabelTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                                                            .Replace(Keywords.StoreName, item.ShopName)
                                                            .Replace(Keywords.OrderID, item.OrderId);
                            break;
                    }

                    var productImageUrl = string.Empty;
                    // A product image is attached for every fixed format; with CustomTemplate it
                    // is attached only when IsPrintImage is set.
                    if (setting.IsPrintImage || setting.PrintDetailFormat != CaiNiaoPrintTempl.CustomTemplate)
                        productImageUrl = product.ImageUrl;
                    var printOrder = new { imageUrl = productImageUrl, content = detailDesc };
                    orders.Add(printOrder);
                }
            }
            return Newtonsoft.Json.JsonConvert.SerializeObject(orders);
        }
        /// <summary>
        /// 获取打印面单BASE64数据
        /// </summary>
        /// <param name="accessToken">授权码</param>
        /// <param name="setting">打印设置</param>
        /// <param name="orders">要打印订单列表信息</param>
        /// <returns></returns>
        public List<CaiNiaoPrintData> GetPrintData(string accessToken, CaiNiaoPrintSetting setting, params CaiNiaoPrintOrder[] orders)
        {
            // Any failure inside, whether thrown locally, by PostUrl or by parsing, is turned by
            // the catch below into one exception naming the package IDs.
            try
            {
                // Same detail rule as GetPrintDataString: a non-None format and Priew equal to
                // "false".
                var isDetail = setting.PrintDetailFormat != CaiNiaoPrintTempl.None && setting.Priew == "false";
                List<CaiNiaoPrintData> apiPrintData = new List<CaiNiaoPrintData>();
                ArrayList printOrders = new ArrayList();
                foreach (var item in orders)
                {
                    // Product lines collected for the current order only; they end up in that
                    // order's products array.
                    ArrayList tmp = new ArrayList();
                    if (isDetail)
                    {
                        // Reset for each order, so the first CustomTemplate product of every
                        // order, not just of the batch, gets the print time.
                        int index = 0;
                        foreach (PrintOrderProduct product in item.OrderProducts)
                        {
                            string detailDesc = string.Empty;
                            switch (setting.PrintDetailFormat)
                            {
                                case CaiNiaoPrintTempl.NameAndSku:
                                    detailDesc = string.Format("产品名:{0}####SKU:{1}####规格:{2}####数量:{3} {4}", product.ProductName, product.Sku, product.AnalyzeSku, product.Quantity, product.Unit);
                                    break;
                                case CaiNiaoPrintTempl.TradeNameAndSku:
                                    detailDesc = string.Format("报关品名:{0} {1}####SKU:{2}####规格:{3}####数量:{4} {5}", product.TradeNameCN, product.TradeNameEN, product.Sku, product.AnalyzeSku, product.Quantity, product.Unit);
                                    break;
                                case CaiNiaoPrintTempl.InventoryAndSku:
                                    detailDesc = string.Format("库存简述:{0}####仓位:{1}####SKU:{2}####规格:{3}####数量:{4} {5}", product.InventoryName, product.InventoryPositions, product.Sku, product.AnalyzeSku, product.Quantity, product.Unit);
                                    break;
                                case CaiNiaoPrintTempl.TradeNameAndRemark:
                                    detailDesc = string.Format("报关品名:{0} {1}####SKU:{2}####规格:{3}####产品备注:{4}####数量:{5} {6}", product.TradeNameCN, product.TradeNameEN, product.Sku, product.AnalyzeSku, product.Remark, product.Quantity, product.Unit);
                                    break;
                                case CaiNiaoPrintTempl.CustomTemplate:
                                    // Same placeholder chain as GetPrintDataString, plus the order
                                    // memo and order type; the print-time placeholder is handled
                                    // just below instead of inside the chain.
                                    detailDesc = setting.TmplContent.Replace(Keywords.ProductRemark, product.Remark)
                                                                    .Replace(Keywords.ProductAttr, product.AnalyzeSku)
                                                                    .Replace(Keywords.ProductID, product.ProductID)
                                                                    .Replace(Keywords.ProductName, product.ProductName)
                                                                    .Replace(Keywords.ProductQuantity, product.Quantity.ToString())
                                                                    .Replace(Keywords.ProductSku, product.Sku)
                                                                    .Replace(Keywords.ProductUnit, product.Unit)
                                                                    .Replace(Keywords.InventoryName, product.InventoryName)
                                                                    .Replace(Keywords.InventoryPositions, product.InventoryPositions)
                                                                    .Replace(Keywords.TradeNameCN, product.TradeNameCN)
                                                                    .Replace(Keywords.TradeNameEN, product.TradeNameEN)
                                                                    .Replace(Keywords.ProductUnitPrice, product.Price?.ToString())
                                                                    .Replace(Keywords.SendLogistics, product.SendLogistics)
                                                                    .Replace(Environment.NewLine, "####")
                                                                    .Replace(Keywords.StoreName, item.ShopName)
                                                                    .Replace(Keywords.OrderMemo, item.OrderMemo)
                                                                    .Replace(Keywords.OrderType, item.OrderType)
                                                                    .Replace(Keywords.OrderID, item.OrderId);
                                    // 只打印一次打印时间
                                    if (index == 0)
                                    {
                                        // The first product gets the current time; later products
                                        // have the placeholder removed, so the time appears once
                                        // per order's label.
                                        detailDesc = detailDesc.Replace(Keywords.PrintLabelTime, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                        index++;
                                    }
                                    else
                                        detailDesc = detailDesc.Replace(Keywords.PrintLabelTime, "");
                                    break;
                            }

                            var productImageUrl = string.Empty;
                            // The image URL is blank only for CustomTemplate without IsPrintImage,
                            // the same rule as GetPrintDataString.
                            if (setting.IsPrintImage || setting.PrintDetailFormat != CaiNiaoPrintTempl.CustomTemplate)
                                productImageUrl = product.ImageUrl;
                            // NUL characters are stripped from the text before it is serialized
                            // into the request.
                            var printOrder = new { imageUrl = productImageUrl, content = detailDesc?.Replace("\0","") };
                            tmp.Add(printOrder);
                        }

                    }

                    var orderRemark = null as string;
                    // The order remark is sent only when enabled and is cut to its first 80
                    // characters, e.g. a 100-character remark keeps characters 0 to 79; a null
                    // remark stays null.
                    if (setting.IsPrintOrderRemark)
                        orderRemark = item.OrderRemark?.Length > 80 ? item.OrderRemark.Substring(0, 80) : item.OrderRemark;

                    // isDetail is sent as bool.ToString(), i.e. "True" or "False", and a product
                    // list is sent even when it is empty.
                    var printOrder1 = new { mailNo = item.LpNumber, products = tmp, isDetail = isDetail.ToString(), remark = orderRemark?.Replace("\0", "") };
                    printOrders.Add(printOrder1);
                }


                // The first order object rides along beside the per-order requests; an empty
                // orders array fails here with an index error, which the catch wraps.
                var param = new { printDataRequests = printOrders, order = orders[0] };
                // One signed request covers the whole batch of orders under api ID
                // CAINIAO_GLOBAL_OPEN_CLOUDPRINTDATA.
                var parpamObj = SetParam(param, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_CLOUDPRINTDATA.ToString(), "cgop");
                var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
                if (jsonObj.Value<string>("success") == "true")
                {
                    // Each response entry gives an OrderCode and its list of templates, each with
                    // PrintData and a templateURL; entries are kept in response order.
                    foreach (var item in jsonObj.Value<Newtonsoft.Json.Linq.JArray>("CloudPrintDataResponseList"))
                    {
                        string orderCode = item.Value<string>("OrderCode");
                        Newtonsoft.Json.Linq.JArray dataList = item.Value<Newtonsoft.Json.Linq.JArray>("CloudPrintDataList");
                        PrintTemplate[] templates = new PrintTemplate[dataList.Count];
                        for (int i = 0; i < templates.Length; i++)
                        {
                            templates[i] = new PrintTemplate();
                            templates[i].PrintData = dataList[i].Value<string>("PrintData");
                            templates[i].TemplateUrl = dataList[i].Value<string>("templateURL");
                        }
                        apiPrintData.Add(new CaiNiaoPrintData(orderCode, templates));
                    }
                }
                else
                    throw new Exception(jsonObj.Value<string>("errorMsg"));
                return apiPrintData;
            }
            catch (Exception ex)
            {
                // Only the original message is carried into the new exception, prefixed with every
                // package ID of the batch joined by commas.
                throw new Exception($"包裹号:{string.Join(",",orders.Select(o=>o.PackageID))}\r\n错误信息:{ex.Message}");
            }
        }
        #endregion

        #region 下发物流订单
        /// <summary>
        /// Hand-assembles the consign request JSON from nested fragments and returns the gateway's
        /// mailNo and logisticsOrderCode as Item1 and Item2; a failed call throws with the whole
        /// raw response as its message.
        /// </summary>
        public Tuple<string, string> CaiNiaoShipments(JSON.GTA.Entity.Warehouse.WarehouseOrder order, string accessToken)
        {
            Dictionary<string, string> expressCompanyPrm = new Dictionary<string, string>();
            // companyId is always sent; a value of -1 sends it alone, without company name or
            // tracking number.
            expressCompanyPrm["companyId"] = order.DomesticLogisticsCompanyId.ToString();
            if (order.DomesticLogisticsCompanyId != -1)
            {
                expressCompanyPrm["companyName"] = order.DomesticLogisticsCompany;
                expressCompanyPrm["mailNo"] = order.DomesticTrackingNo;
            }
            var expressCompanyJson = GenParameters(expressCompanyPrm);

            var pickupAddressJson = GetAddress(order.PickupAddress);
            var refundAddressJson = GetAddress(order.RefundAddress);


            Dictionary<string, string> consignContractPrm = new Dictionary<string, string>();
            // undeliverableOption is "true" only when the decision is Destruction, otherwise
            // "false".
            consignContractPrm["undeliverableOption"] = order.IsRefund == JSON.GTA.Entity.Warehouse.UndeliverableDecision.Destruction ? "true" : "false";
            consignContractPrm["warehouseCarrierService"] = order.WarehouseCarrierService;
            // bool.ToString() gives "True" or "False", sent as a quoted string.
            consignContractPrm["needPickup"] = order.IsPickup.ToString();
            // GenParameters emits no outer braces, so each nested object is wrapped here; the
            // leading "{" also makes GenParameters embed the value unquoted.
            consignContractPrm["refundAddress"] = "{" + refundAddressJson + "}";
            // Exactly one of pickupAddress and expressCompany is sent, chosen by IsPickup.
            if (order.IsPickup)
            {
                consignContractPrm["pickupAddress"] = "{" + pickupAddressJson + "}";
            }
            else
            {
                consignContractPrm["expressCompany"] = "{" + expressCompanyJson + "}";
            }
            var consignContractJson = GenParameters(consignContractPrm);


            Dictionary<string, string> receiverPrm = new Dictionary<string, string>();
            // Free-text fields go through StringEncode because GenParameters copies values into
            // the JSON without escaping them.
            receiverPrm["address"] = StringEncode(order.Receiver.StreetAddress);
            receiverPrm["city"] = StringEncode(order.Receiver.City);
            receiverPrm["countryCode"] = StringEncode(order.Receiver.Country);
            // mobile and telephone keys are left out entirely when blank, rather than sent empty.
            if (!string.IsNullOrWhiteSpace(order.Receiver.Mobile))
                receiverPrm["mobile"] = StringEncode(order.Receiver.Mobile);
            receiverPrm["name"] = StringEncode(order.Receiver.Name);
            receiverPrm["province"] = StringEncode(order.Receiver.Province);
            if (!string.IsNullOrWhiteSpace(order.Receiver.Phone))
                receiverPrm["telephone"] = StringEncode(order.Receiver.Phone);
            receiverPrm["zip"] = StringEncode(order.Receiver.Postcode);
            var receiverJson = GenParameters(receiverPrm);

            var senderJson = GetAddress(order.SendAddress);

            Dictionary<string, string> orderSourcePrm = new Dictionary<string, string>();
            orderSourcePrm["tradeOrderFrom"] = "AE";
            // The trade order ID is sent together with the fixed source "AE".
            orderSourcePrm["tradeOrderId"] = order.TradeOrderId.ToString();
            var orderSourceJson = GenParameters(orderSourcePrm);


            StringBuilder sb = new StringBuilder();

            // Builds the goods JSON array by hand: each product becomes a braced GenParameters
            // object, with commas between items.
            sb.Append("[");
            for (int i = 0; i < order.DeclareProducts.Count; i++)
            {
                if (i > 0) sb.Append(",");
                sb.Append("{");
                Dictionary<string, string> productPrm = new Dictionary<string, string>();
                productPrm["goodsNameCn"] = StringEncode(order.DeclareProducts[i].CategoryCnDesc);
                productPrm["goodsNameEn"] = StringEncode(order.DeclareProducts[i].CategoryEnDesc);
                productPrm["hscode"] = StringEncode(order.DeclareProducts[i].HsCode);
                productPrm["isAneroidMarkup"] = order.DeclareProducts[i].IsAneroidMarkup.ToString();
                productPrm["isContainsBattery"] = order.DeclareProducts[i].IsContainsBattery.ToString();
                productPrm["itemId"] = order.DeclareProducts[i].ProductId.ToString();
                // The declared amount is scaled by 100 and rounded up, e.g. 12.345 gives 1234.5
                // and then 1235.
                productPrm["price"] = Math.Ceiling(order.DeclareProducts[i].ProductDeclareAmount * 100).ToString();
                productPrm["quantity"] = order.DeclareProducts[i].ProductNum.ToString();
                // The weight is scaled by 1000 and rounded up, e.g. 0.2504 gives 250.4 and then
                // 251.
                productPrm["weight"] = Math.Ceiling(order.DeclareProducts[i].ProductWeight * 1000).ToString();
                var productJson = GenParameters(productPrm);
                sb.Append(productJson);
                sb.Append("}");
            }
            sb.Append("]");


            Dictionary<string, string> packagePrm = new Dictionary<string, string>();
            packagePrm["height"] = order.Height.ToString();
            packagePrm["length"] = order.Length.ToString();
            packagePrm["width"] = order.Width.ToString();
            // The value starts with "[", so GenParameters inserts the array raw instead of quoting
            // it.
            packagePrm["goodsList"] = sb.ToString();

            var packageJson = GenParameters(packagePrm);

            Dictionary<string, string> prm = new Dictionary<string, string>();
            prm["orderSource"] = "{" + orderSourceJson + "}";
            // All goods go into one package entry, the only element of packageList.
            prm["packageList"] = "[{" + packageJson + "}]";
            prm["consignContract"] = "{" + consignContractJson + "}";
            prm["receiver"] = "{" + receiverJson + "}";
            prm["sender"] = "{" + senderJson + "}";
            // The text built here is the complete JSON document that is both signed and sent.
            string srt = "{\"DistributionConsignRequest\":{" + GenParameters(prm) + "}}";

            // Uses the string overload of SetParam, so the hand-built JSON is signed exactly as
            // written, with no re-serialization.
            var parpamObj = SetParam(srt, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_DISTRIBUTION_CONSIGN.ToString(), "cgop");
            var resp = PostUrl(apiUrl, parpamObj, _heards);
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(resp);
            if (jsonObj.Value<string>("success") == "true")
            {
                string bigMailNo = string.Empty;
                string mailNo = string.Empty;
                var distributionConsignResponse = jsonObj.Value<Newtonsoft.Json.Linq.JToken>("DistributionConsignResponse");
                // The response's mailNo is returned as Item1 and logisticsOrderCode as Item2.
                bigMailNo = distributionConsignResponse.Value<string>("mailNo");
                mailNo = distributionConsignResponse.Value<string>("logisticsOrderCode");
                return new Tuple<string, string>(bigMailNo, mailNo);
            }
            else
                throw new Exception(resp);
        }
        /// <summary>
        /// Returns the braceless JSON members for one address, for the caller to wrap in braces.
        /// </summary>
        private string GetAddress(JSON.GTA.Entity.Warehouse.Address address)
        {
            Dictionary<string, string> addressPrm = new Dictionary<string, string>();
            addressPrm["address"] = StringEncode(address.StreetAddress);
            addressPrm["countryCode"] = StringEncode(address.Country);
            // Mobile and telephone fall back to each other, so if only Phone holds a value P, both
            // fields are sent as P.
            addressPrm["mobile"] = StringEncode(string.IsNullOrWhiteSpace(address.Mobile) ? address.Phone : address.Mobile);
            addressPrm["name"] = StringEncode(address.Name);
            addressPrm["telephone"] = StringEncode(string.IsNullOrWhiteSpace(address.Phone) ? address.Mobile : address.Phone);
            addressPrm["zip"] = StringEncode(address.Postcode);
            // The numeric ID is inserted without StringEncode.
            addressPrm["addressId"] = address.AddressId.ToString();
            return GenParameters(addressPrm);
        }

        /// <summary>
        /// 对字符串进行Json编码
        /// </summary>
        /// <param name="value">字符串</param>
        /// <returns></returns>
        internal static string StringEncode(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value).Replace("\u00A0", " ").Replace("&", "\\u0026");
        }
        /// <summary>
        /// 生成键值对（Json格式）
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string GenParameters(Dictionary<string, string> parameters)
        {
            // Joins the pairs as "key":value members without outer braces, in the dictionary's
            // enumeration order, e.g. a="x" and b="{...}" give "a":"x","b":{...}. Keys are not
            // escaped, and values are inserted as given, so callers must encode them beforehand.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            StringBuilder stringBuilder = new StringBuilder();
            char value = '"';
            char value2 = ':';
            char value3 = ',';
            int num = 0;
            foreach (KeyValuePair<string, string> item in parameters)
            {
                if (num != 0)
                {
                    stringBuilder.Append(value3);
                }
                num++;
                stringBuilder.Append(value);
                stringBuilder.Append(item.Key);
                stringBuilder.Append(value);
                stringBuilder.Append(value2);
                // A value whose first character is "{" or "[" is taken as already-built JSON and
                // emitted raw; anything else, including an empty string (IndexOf gives -1), is
                // quoted.
                if ((item.Value.IndexOf('{') == 0) || (item.Value.IndexOf("[") == 0))
                {
                    stringBuilder.Append(item.Value);
                }
                else
                {
                    stringBuilder.Append(value);
                    stringBuilder.Append(item.Value);
                    stringBuilder.Append(value);
                }
            }
            return stringBuilder.ToString();
        }
        #endregion

        #region 阿里菜鸟授权接口
        /// <summary>
        /// 生成请求参数
        /// </summary>
        /// <param name="data">Json格式数据（不可为空）</param>
        /// <param name="accessToken">授权令牌</param>
        /// <param name="apiID">菜鸟商务规定string类型或者对应api_id编码，详见文档</param>
        /// <returns></returns>
        public string SetParam(string data, string accessToken, string apiID, string toCode = "cgop")
        {
            // Signs already-serialized JSON: data_digest is the URL-encoded Base64 of the MD5 of
            // data plus AppSecretKey, and logistics_interface is the URL-encoded data itself. The
            // digest covers exactly the text that is sent, so the two must stay identical. The
            // access token travels as logistic_provider_id.
            string dataString = data + AppSecretKey;
            //	授权码	授权得到的
            string _access_token = accessToken;
            //  签名类型：默认：00，表示不加密，可选：MD5
            string _digest = System.Web.HttpUtility.UrlEncode(StringToBase64(dataString, System.Text.Encoding.UTF8));
            //  接口名称	string类型或者对应api_id编码，详见文档
            string _msg_type = apiID;
            // 商家的相关代码(统一为：cgop)
            string _to_code = toCode;
            // 数据内容	数据内容格式：Json，不必填写
            string _logistics_interface = System.Web.HttpUtility.UrlEncode(data);
            //组合参数
            return "msg_type=" + _msg_type + "&logistic_provider_id=" + _access_token + "&to_code=" + _to_code + "&data_digest=" + _digest + "&logistics_interface=" + _logistics_interface;
        }
        /// <summary>
        /// 请求Url地址
        /// </summary>
        /// <param name="url"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static string DownloadStringUrl(string url, Dictionary<string, string> headers)
        {
            // Downloads the URL as UTF-8 text with a fresh WebClient for each call, after copying
            // any given headers onto it.
            using (WebClient client = new WebClient())
            {
                if (headers != null && headers.Count > 0)
                {
                    foreach (var item in headers)
                    {
                        client.Headers.Add(item.Key, item.Value);
                    }
                }
                client.Encoding = Encoding.UTF8;
                var returnInfo = client.DownloadString(url);
                // Only the part before "?" is logged, so query values such as the access code and
                // signature stay out of the log.
                Logger.Info("菜鸟打印请求与相应结果：request:" + url?.Split('?')[0]);
                return returnInfo;
            }
        }

        /// <summary>
        /// Shared by every gateway POST: form-encoded body and a deflate Accept-Encoding header.
        /// </summary>
        static readonly Dictionary<string, string> _heards = new Dictionary<string, string>() { { "Content-Type", "application/x-www-form-urlencoded" }, { "Accept-Encoding", "deflate " } };
        /// <summary>
        /// Post参数到指定的Url
        /// </summary>
        /// <param name="url"></param>
        /// <param name="postData"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static string PostUrl(string url, string postData, Dictionary<string, string> headers)
        {
            // Counts retries; it is reset only per call, not per request.
            int num = 0;
            while (true)
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        if (headers != null && headers.Count > 0)
                        {
                            foreach (var item in headers)
                            {
                                client.Headers.Add(item.Key, item.Value);
                            }
                        }

                        // Posts the UTF-8 bytes of the form string and decodes the reply body as
                        // UTF-8.
                        string returnInfo = Encoding.UTF8.GetString(client.UploadData(url, "POST", Encoding.UTF8.GetBytes(postData)));
                        // The logged copy is URL-decoded for readability, with the
                        // logistic_provider_id value replaced by *** so the access token is not
                        // written to the log.
                        string logData = Regex.Replace(HttpUtility.UrlDecode(postData) ?? string.Empty, "logistic_provider_id=[^&]*", "logistic_provider_id=***");
                        Logger.Info("菜鸟打印请求与相应结果：path：" + url + "； 请求参数：" + logData + "； 返回结果：" + returnInfo);
                        return returnInfo;
                    }
                }
                catch (WebException)
                {
                    // A WebException is retried immediately, with no delay, up to 3 times, so a
                    // call makes at most 4 attempts before the last exception is rethrown; other
                    // exception types are not retried.
                    if (num < 3)
                    {
                        num++;
                        continue;
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 字符串转换成Base64字符串
        /// </summary>
        /// <param name="source"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        internal static string StringToBase64(string source, Encoding encoding)
        {
            // Hashes the encoded bytes with MD5 and returns the 16-byte digest as Base64, the form
            // SetParam uses for data_digest.
            byte[] bytes = encoding.GetBytes(source);
            MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            return Convert.ToBase64String(md5CryptoServiceProvider.ComputeHash(bytes));
        }

        /// <summary>
        /// 字符串转换成md5字符串
        /// </summary>
        /// <param name="source"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        internal static string StringToMd5(string source, Encoding encoding)
        {
            // Produces the lowercase hex MD5 of the encoded bytes, 32 characters long.
            byte[] bytes = encoding.GetBytes(source);
            MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
            byte[] array = md5CryptoServiceProvider.ComputeHash(bytes);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = array.Length, j = 0; j < i; j++)
            {
                // "x" drops leading zeros, so PadLeft restores two digits per byte, e.g. 0x0A
                // becomes "a" and then "0a".
                stringBuilder.Append(array[j].ToString("x").PadLeft(2, '0'));
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 获取菜鸟物流订单列表  handoverNo交物清单流水号 mailNo货运单号，tradeOrderId平台单因号，orderCode物流订单号,whCode仓库编码，start开始时间 end结束时间,dateOption时间类型
        /// </summary>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public CaiNiaoPackageOrder[] QueryPackageOrder(string mailNo, string handoverNo, string tradeOrderId,
            string orderCode, string whCode, DateTime? start, DateTime? end, int currentPageIndex, int dateOption, out int totalCount, string accessToken)
        {
            // Page size is fixed at 10; callers choose only the page index.
            const int PAGESIZE = 10;
            // Member names become the request's JSON keys; null filters and null dates serialize
            // as JSON null, and dates are formatted as "yyyy-MM-dd HH:mm:ss".
            var param = new
            {
                queryPackageOrderRequest = new
                {
                    mailNo, handoverNo, tradeOrderId,
                    orderCode, whCode, startTime = start?.ToString("yyyy-MM-dd HH:mm:ss"), endTime = end?.ToString("yyyy-MM-dd HH:mm:ss"), currentPage = currentPageIndex, pageSize = PAGESIZE, dateOption
                }
            };

            var parpamObj = SetParam(param, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_HANDOVER_QUERYPACKAGEORDER.ToString(), "cgop");
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
            if (jsonObj.Value<string>("success") == "true")
            {
                // totalCount is set only on success; a failure throws instead.
                totalCount = jsonObj.Value<int>("totalCount");
                Newtonsoft.Json.Linq.JArray items = jsonObj.Value<Newtonsoft.Json.Linq.JArray>("packageOrderList");
                CaiNiaoPackageOrder[] orders = new CaiNiaoPackageOrder[items.Count];
                for (int i = 0; i < orders.Length; i++)
                {
                    orders[i] = new CaiNiaoPackageOrder();
                    orders[i].ConsignStatus = items[i].Value<string>("consignStatus");
                    orders[i].TradeOrderId = items[i].Value<string>("tradeOrderId");
                    orders[i].OrderCode = items[i].Value<string>("orderCode");
                    orders[i].MailNo = items[i].Value<string>("mailNo");
                    // The delivery time is read as a nullable DateTime, so a missing or null value
                    // stays null.
                    orders[i].DeclareDeliveryTime = items[i].Value<DateTime?>("declareDeliveryTime");
                    orders[i].ConsignStatusDesc = items[i].Value<string>("consignStatusDesc");
                }
                return orders;
            }
            else
                throw new Exception(jsonObj.Value<string>("errorMsg"));
        }

        #region 打印交接单
        /// <summary>
        /// 获取交接单
        /// </summary>
        /// <param name="handoverNo">交接单号</param>
        /// <param name="accessToken">授权码</param>
        /// <returns>HTML代码</returns>
        public string PrintHandover(string handoverNo, string accessToken)
        {
            // Sends the handover number and, on success, returns the response's "content" text
            // unchanged.
            var param = new { printHandoverRequest = new { handoverNo } };
            var parpamObj = SetParam(param, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_HANDOVER_PRINTHANDOVER.ToString(), "cgop");
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
            if (jsonObj.Value<string>("success") == "true")
                return jsonObj.Value<string>("content");
            else
                throw new Exception(jsonObj.Value<string>("errorMsg"));
        }

        /// <summary>
        /// 取消交接单
        /// </summary>
        /// <param name="handoverNo">交接单号</param>
        /// <param name="accessToken">授权码</param>
        /// <returns>是否成功</returns>
        public bool CancelHandover(string handoverNo, string accessToken)
        {
            // Cancels one handover by number.
            var param = new { cancelHandoverRequest = new { handoverNo } };
            var parpamObj = SetParam(param, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_HANDOVER_CANCELHANDOVER.ToString(), "cgop");
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
            // Returns true on success; a failure throws, so false is never returned.
            if (jsonObj.Value<string>("success") == "true")
                return true;
            else
                throw new Exception(jsonObj.Value<string>("errorMsg"));
        }


        /// <summary>
        /// 获取交接单列表
        /// </summary>
        public Handover[] QueryHandover(string handoverNo, HandoverStatus handoverStatus, string whCode, DateTime? start, DateTime? end, int currentPageIndex, out int totalCount, string accessToken, string shopId)
        {
            const int PAGESIZE = 10;
            // Same fixed page size of 10; the status is sent as its integer value.
            var param = new
            {
                queryHandoverRequest = new
                {
                    handoverNo, handoverStatus = (int)handoverStatus, whCode, startTime = start?.ToString("yyyy-MM-dd HH:mm:ss"), endTime = end?.ToString("yyyy-MM-dd HH:mm:ss"), pageSize = PAGESIZE, currentPage = currentPageIndex
                }
            };
            var parpamObj = SetParam(param, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_HANDOVER_QUERYHANDOVER.ToString(), "cgop");
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
            // Unlike QueryPackageOrder, the success flag, count and list are all nested inside
            // queryHandoverResponse.
            var queryHandoverResponse = jsonObj.Value<Newtonsoft.Json.Linq.JToken>("queryHandoverResponse");
            if (queryHandoverResponse.Value<string>("success") == "true")
            {
                totalCount = queryHandoverResponse.Value<int>("totalCount");
                Newtonsoft.Json.Linq.JArray items = queryHandoverResponse.Value<Newtonsoft.Json.Linq.JArray>("handoverList");
                Handover[] orders = new Handover[items.Count];
                for (int i = 0; i < orders.Length; i++)
                {
                    orders[i] = new Handover();
                    orders[i].HandoverNo = items[i].Value<string>("handoverNo");
                    orders[i].HandoverCancelTime = items[i].Value<DateTime?>("handoverCancelTime");
                    orders[i].HandoverCreateTime = items[i].Value<DateTime?>("handoverCreateTime");
                    orders[i].WhCode = items[i].Value<string>("whCode");
                    // The status is cast straight from the response integer to the enum, mirroring
                    // how it was sent.
                    orders[i].HandoverStatus = (HandoverStatus)items[i].Value<int>("handoverStatus");
                    // shopId is not sent to the gateway; it is only stamped onto each result so
                    // callers know where it came from.
                    orders[i].ShopId = shopId;
                }
                return orders;
            }
            else
                throw new Exception(queryHandoverResponse.Value<string>("errorMsg"));
        }

        /// <summary>
        /// 新建交接单
        /// </summary>
        /// <param name="mailNos"></param>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public List<string> CreateHandover(string[] mailNos, string accessToken)
        {
            // Wraps each mail number as {mailNo} inside createHandoverRequest.mailNoList.
            ArrayList mailNoses = new ArrayList();
            foreach (string mail in mailNos)
            {
                var createMailPamram = new { mailNo = mail };
                mailNoses.Add(createMailPamram);
            }
            var createHandovers = new { createHandoverRequest = new { mailNoList = mailNoses } };
            var parpamObj = SetParam(createHandovers, accessToken, CaiNiaoApiId.CAINIAO_GLOBAL_OPEN_HANDOVER_CREATEHANDOVER.ToString(), "cgop");
            var jsonObj = Newtonsoft.Json.Linq.JObject.Parse(PostUrl(apiUrl, parpamObj, _heards));
            // Success and results sit inside CreateHandoverResponse rather than at the top level.
            var createHandoverResponse = jsonObj.Value<Newtonsoft.Json.Linq.JToken>("CreateHandoverResponse");
            string success = createHandoverResponse.Value<string>("success");
            List<string> handoverNoes = new List<string>();
            if (success == "true")
            {
                // Collects one handover number per returned entry, in response order; the gateway
                // may return several for one batch of mail numbers.
                Newtonsoft.Json.Linq.JArray handoverNoList = createHandoverResponse.Value<Newtonsoft.Json.Linq.JArray>("handoverNoList");
                foreach (Newtonsoft.Json.Linq.JToken jt in handoverNoList)
                {
                    string handoverNo = jt.Value<string>("handoverNo");
                    handoverNoes.Add(handoverNo);
                }
                return handoverNoes;
            }
            else
                throw new Exception(createHandoverResponse.Value<string>("errorMsg"));
        }
        #endregion

        /// <summary>
        /// 生成请求参数
        /// </summary>
        /// <param name="data">Json格式数据（不可为空）</param>
        /// <param name="accessToken">授权令牌</param>
        /// <param name="apiID">菜鸟商务规定string类型或者对应api_id编码，详见文档</param>
        /// <returns></returns>
        public string SetParam(object data, string accessToken, string apiID, string toCode = "cgop")
        {
            string dataString = Newtonsoft.Json.JsonConvert.SerializeObject(data)?.Replace("\\u0000", "") + AppSecretKey;
            //	授权码	授权得到的
            string _access_token = accessToken;
            //  签名类型：默认：00，表示不加密，可选：MD5
            string _digest = System.Web.HttpUtility.UrlEncode(StringToBase64(dataString, System.Text.Encoding.UTF8));
            //  接口名称	string类型或者对应api_id编码，详见文档
            string _msg_type = apiID;
            // 商家的相关代码(统一为：cgop)
            string _to_code = toCode;
            // 数据内容	数据内容格式：Json，不必填写
            string _logistics_interface = System.Web.HttpUtility.UrlEncode(Newtonsoft.Json.JsonConvert.SerializeObject(data)?.Replace("\\u0000", ""));
            //组合参数
            return "msg_type=" + _msg_type + "&logistic_provider_id=" + _access_token + "&to_code=" + _to_code + "&data_digest=" + _digest + "&logistics_interface=" + _logistics_interface;
        }
    }
}
