/*
 * Builds carrier order requests, fetches label files and lists the available channels, all as
 * form-encoded HTTP posts. GetSubmitData reads the account credentials, has GetSystemJsonData
 * build one JSON payload chosen by the warehouse code split from the channel code, and signs it
 * with GetMd5 over the JSON plus the account token. GetPrintResult signs the joined print numbers
 * the same way and decodes the hex label returned in the response into bytes. GetLogisticsChannels
 * maps the channel list from the response. Every request method reads its URLs from the static
 * CompanyInfo, which must be assigned before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

using System.Configuration;
using System.Collections;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Common.Common.HTTP;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Model;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk.Logistics.ChinaPostNew
{
    /// <summary>
    /// Stateless apart from CompanyInfo; each call builds its own request, so calls do not depend
    /// on one another's order.
    /// </summary>
    public static class ChinaPostNewSystem
    {
        /// <summary>
        /// Holds the service URIs that every public method dereferences; it starts null, so any
        /// call made before it is set throws a NullReferenceException.
        /// </summary>
        public static ILogisticsCompanyInfo CompanyInfo = null;

        /// <summary>
        /// 提交订单
        /// </summary>
        public static IResponseSubResult GetSubmitData(ILogisticsAuthInfo AuthInfo, IRequestSubData data)
        {
            // Everything from reading credentials to parsing the reply runs inside this try, so
            // network errors, JSON parse errors, missing response fields and null address parts
            // become a failed result carrying ex.Message instead of an exception.
            try
            {

                string AccountId = AuthInfo.AuthInfo.TryGetValue("AccountId");
                string AccountToken = AuthInfo.AuthInfo.TryGetValue("AccountToken");
                string WhCode = AuthInfo.AuthInfo.TryGetValue("WhCode");
                // The channel code is split on '&'; the resulting ChannelCode is sent as
                // biz_product_no and expModel, and WarehouseCode picks the payload layout in
                // GetSystemJsonData.
                var split = DataConvert.OverseasChannelCodeSplit(data.ChannelCode, '&');
                string requestJson = GetSystemJsonData(split, data.OrderInfo, data.ConfigInfo, AccountId, WhCode);
                // The digest must be computed over exactly the JSON string that is sent, before
                // URL encoding, or the two will not match.
                string digestString = GetMd5(requestJson, AccountToken);

                // Only the JSON and the digest are URL-encoded; AccountId and the channel code go
                // in as they are, so characters such as '&' or '=' in them would change the form
                // fields.
                string RequestData = string.Format("logistics_interface={0}&data_digest={1}&msg_type=B2C_TRADE&ecCompanyId={2}&data_type=JSON&biz_product_no={3}",
                    HttpUtility.UrlEncode(requestJson, Encoding.UTF8),
                    HttpUtility.UrlEncode(digestString, Encoding.UTF8),
                    AccountId,
                    split.ChannelCode);

                RequestHeadData headData = new RequestHeadData { ContentType = "application/x-www-form-urlencoded;charset=UTF-8" };

                var _url = CompanyInfo.Service.SubmitUri;

                // The sandbox URL is used only when the IsDebug app setting is exactly the string
                // "true" and a sandbox submit URI is configured; otherwise the production URI is
                // kept.
                if (ConfigurationManager.AppSettings["IsDebug"] == "true" && !string.IsNullOrWhiteSpace(CompanyInfo.Service.SandboxSubmitUri))
                {
                    _url = CompanyInfo.Service.SandboxSubmitUri;
                }

                string Responsestr = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_url, headData, RequestData));

                // The raw request and response are logged before parsing, so a reply that is not
                // valid JSON is still recorded before the catch turns it into an error result.
                CompanyInfoHelper.LogAsyncObjData(data, RequestData, Responsestr);

                JObject res = JObject.Parse(Responsestr);


                // On success the waybill number is used as both the tracking number and the print
                // number, which GetPrintResult later receives through PrintNos.
                if (res.Value<bool>("success"))
                {
                    string trackingno = res["waybillNo"].Value<string>();
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = true, TrackingNo = trackingno, PrintNo = trackingno };
                }
                else
                {
                    // Failure text is "reason:msg" from the response.
                    return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = string.Format("{0}:{1}", res["reason"].Value<string>(), res["msg"].Value<string>()) };
                }
            }
            catch (Exception ex)
            {
                // The result still carries the company and channel codes, so callers can match a
                // failed result to its request.
                return new ResponseSubResult(data.CompanyCode, data.ChannelCode) { IsSuccess = false, ErrorMessages = ex.Message };
            }
        }

        /// <summary>
        /// 获取运单文件
        /// </summary>
        public static IResponsePrintResult GetPrintResult(ILogisticsAuthInfo AuthInfo, IRequestPrintData data)
        {
            // This method has no try/catch, so network, parsing and missing-field errors propagate
            // to the caller.
            string AccountId = AuthInfo.AuthInfo.TryGetValue("AccountId");
            string AccountToken = AuthInfo.AuthInfo.TryGetValue("AccountToken");
            string PrintType = data.ConfigInfos.TryGetValue("PrintType");


            // The digest covers the print numbers of all PrintDatas entries joined with commas,
            // plus the token; for numbers A1 and B2 the signed text is "A1,B2" followed by the
            // token.
            string digestString = GetMd5(string.Join(",", data.PrintDatas?.SelectMany(p => p.PrintNos)), AccountToken);

            // The placeholders are out of argument order on purpose: {2} is the joined bar codes
            // and {3} is the version "2.0". PrintType goes in without URL encoding.
            string RequestData = string.Format("ecCompanyId={0}&dataDigest={1}&version={3}&barCode={2}&pageType={4}",
                HttpUtility.UrlEncode(AccountId, Encoding.UTF8),
                HttpUtility.UrlEncode(digestString, Encoding.UTF8),
                HttpUtility.UrlEncode(string.Join(",", data.PrintDatas?.SelectMany(p => p.PrintNos)), Encoding.UTF8),
                HttpUtility.UrlEncode("2.0", Encoding.UTF8),
                PrintType);

            RequestHeadData headData = new RequestHeadData { ContentType = "application/x-www-form-urlencoded;charset=UTF-8" };


            var _url = CompanyInfo.Service.PrintUri;

            // The switch to the sandbox print URI is made under the same IsDebug and sandbox
            // submit URI test used for submission.
            if (ConfigurationManager.AppSettings["IsDebug"] == "true" && !string.IsNullOrWhiteSpace(CompanyInfo.Service.SandboxSubmitUri))
            {
                _url = CompanyInfo.Service.SandboxPrintUri;
            }

            string Responsestr = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_url, headData, RequestData));


            CompanyInfoHelper.LogAsyncObjData(data, RequestData, Responsestr);

            JObject res = JObject.Parse(Responsestr);


            // On success, data holds the label file as a hex string, which is converted to bytes;
            // on failure the message is "err_code:msg", using a different code key from
            // submission.
            if (res["success"].Value<bool>())
            {
                return new ResponsePrintResult() { IsSuccess = true, ByteBuffer = HexStringToByteArray(res["data"].Value<string>()) };
            }
            else
            {
                return new ResponsePrintResult() { IsSuccess = false, ErrorMessages = string.Format("{0}:{1}", res["err_code"].Value<string>(), res["msg"].Value<string>()) };
            }
        }

        /// <summary>
        /// All five payload objects are built on every call and only the one chosen by
        /// split.WarehouseCode is serialized, so any exception while building them, such as a null
        /// sender Province or City, happens whatever the warehouse code.
        /// </summary>
        private static string GetSystemJsonData(DataConvert.OverseasModel split, OrderInfo orderInfo, List<ConfigInfo> configValues, string accountId, string whCode)
        {
            // The battery flag is sent as "1" or "0" and reused as isCarryBat in the other
            // layouts.
            var decltype = orderInfo.IncludeBattery ? "1" : "0";
            var sender = orderInfo.SenderAddress;

            decimal DeclareWeight = Convert.ToDecimal(0.00);
            decimal DeclareValue = Convert.ToDecimal(0.00);
            decimal totalquantity = Convert.ToDecimal(0.00);


            // goodsItems holds line entries without skuCode for the yto, cmcp, Addition and boat
            // layouts; cmcpGoodsItems holds the same entries plus skuCode and is used only by
            // franceChina.
            var goodsItems = new System.Collections.ArrayList();


            var cmcpGoodsItems = new System.Collections.ArrayList();

            int i = 0;


            foreach (var goods in orderInfo.OrderDetails)
            {
                // Weight is multiplied by quantity, but value is summed per line without it; for
                // lines (weight 0.3, value 31.3, qty 2) and (0.5, 10, 1), DeclareWeight is 1.1,
                // DeclareValue 41.3 and totalquantity 3.
                DeclareWeight += goods.DeclareWeight * Convert.ToInt32(goods.Quantity);
                DeclareValue += goods.DeclareValue;
                totalquantity += Convert.ToInt32(goods.Quantity);

                // Each line's item number is PackageNumber combined with a zero-based index
                // through +, and i is incremented after use, so the first line uses index 0.
                var pkgNo = orderInfo.PackageNumber + (i++);
                // Names over 20 characters are cut to their first 20; a null TradeNameEn fails the
                // <= test, and the null-conditional Substring then yields null, so the field stays
                // null.
                var goodsItem = new
                {
                    itemName = goods?.TradeNameEn?.Length <= 20 ? goods?.TradeNameEn : goods?.TradeNameEn?.Substring(0, 20), //商品名 根据不同国家的语言，若不是用英语则需要编译转换
                    itemWeight = goods.DeclareWeight, //商品重量0.3kg  string
                    itemCurrency = "USD",
                    itemPrice = goods.DeclareValue, //商品单价 一个商品的单价31.3,string
                    itemValue = goods.DeclareValue, // 报单的价值,字符串,必须传入，中检包裹的价格,不能为空且单价大于0
                    itemNum = goods.Quantity, //商品数量2 string
                    itemEmsGlobalNo = pkgNo, //EMS订单标号,必填
                    itemDetail = goods.TradeNameCn, // 商品详情 中文名
                    itemEnDetail = goods.TradeNameEn, // 商品详情 英文名
                    itemOrigin = goods.TradeNameCn,  //商品原始中文明明
                    itemEnName = goods.TradeNameEn, //商品英文名。如果无法下载PDF标签，会打印此英文名。
                    saleUrl = goods.LinkUrl,  //商品销售链接，非必填
                    quantityUnits = "个",  //计量单位，明确数量单位中文名称。
                    itemGoodsCountry = "CN",  //商品原产国，海关申报时使用。
                    itemGoodsHscode = goods.HsCode,  //商品海关海关编码，海关申报时使用。
                    englishDeclareName = goods.TradeNameCn,//商品申报名称
                };

                // Same fields as goodsItem plus skuCode; changes to one shape must be repeated in
                // the other.
                var cmcpGoodsItem = new
                {
                    itemName = goods?.TradeNameEn?.Length <= 20 ? goods?.TradeNameEn : goods?.TradeNameEn?.Substring(0, 20), //商品名 根据不同国家的语言，若不是用英语则需要编译转换
                    itemWeight = goods.DeclareWeight, //商品重量0.3kg  string
                    itemCurrency = "USD",
                    itemPrice = goods.DeclareValue, //商品单价 一个商品的单价31.3,string
                    itemValue = goods.DeclareValue, // 报单的价值,字符串,必须传入，中检包裹的价格,不能为空且单价大于0
                    itemNum = goods.Quantity, //商品数量2 string
                    itemEmsGlobalNo = pkgNo, //EMS订单标号,必填
                    itemDetail = goods.TradeNameCn, // 商品详情 中文名
                    itemEnDetail = goods.TradeNameEn, // 商品详情 英文名
                    itemOrigin = goods.TradeNameCn,  //商品原始中文明明
                    itemEnName = goods.TradeNameEn, //商品英文名。如果无法下载PDF标签，会打印此英文名。
                    saleUrl = goods.LinkUrl,  //商品销售链接，非必填
                    quantityUnits = "个",  //计量单位，明确数量单位中文名称。
                    itemGoodsCountry = "CN",  //商品原产国，海关申报时使用。
                    itemGoodsHscode = goods.HsCode,  //商品海关海关编码，海关申报时使用。
                    englishDeclareName = goods.TradeNameCn,//商品申报名称
                    skuCode = goods.SkuCode //sku编码
                };

                cmcpGoodsItems.Add(cmcpGoodsItem);
                goodsItems.Add(goodsItem);

            }
            // vatintype defaults to "2" for non-EU orders; EU orders get "0" when an IOSS number
            // is present and "1" when it is blank.
            var vatin = "2";

            if (orderInfo.IsEU)
            {
                if (!string.IsNullOrWhiteSpace(orderInfo.IossNumber))
                {
                    vatin = "0";
                }
                else
                {
                    vatin = "1";
                }
            }



            // The yto layout keys the order by expressCode rather than orderId and sends the goods
            // under details; the IOSS number goes in vatin and the computed code in vatintype.
            var yto = new
            {
                orderDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                accountId = accountId,
                customCode = "JIAOYIZHUSHOU",
                warehouse = whCode,
                expressCode = orderInfo.PackageNumber,
                expModel = split.ChannelCode,
                netWeight = DeclareWeight,
                cadWeight = DeclareWeight,
                goodsPrice = DeclareValue,
                clearanceType = "2",
                isGoods = "1",
                currency = "USD",
                isGift = goodsItems.Count > 0 ? "1" : "0",
                declCatg = "2",
                decltype = decltype,
                taxnumber = orderInfo.TaxId,
                vatin = orderInfo.IossNumber,
                vatintype = vatin,
                send = new
                {
                    sendPerson = sender.Name,
                    sendCompany = sender.Name,
                    sendPostCode = sender.PostCode,
                    sendMobile = sender.Tel,
                    sendTelephone = sender.Phone,
                    sendEmail = sender.Email,
                    sendCountry = sender.CountryCode,
                    sendProvince = sender.Province.Replace("sheng", "").ToUpper(),
                    sendCity = sender.City.Replace("shi", "").ToUpper(),
                    sendAddress = sender.StreetAddress,
                    sendArea = sender.County
                },
                receive = new
                {
                    receivePerson = orderInfo.Contact,
                    receiveCompany = orderInfo.Contact,
                    receivePostCode = orderInfo.PostCode,
                    receiveMobile = GetMobile(orderInfo.Tel, orderInfo.Phone),
                    receiveTelephone = orderInfo.Phone,
                    receiveCountry = orderInfo.GetCountryCode(),
                    receiveProvince = orderInfo.Province,
                    receiveCity = orderInfo.City,
                    receiveArea = orderInfo.County,
                    receiveAddress = orderInfo.Address
                },
                details = goodsItems
            };

            // The cmcp layout sends one box whose nameList carries all goods lines, with a
            // constant Weight of 1 and totals from the loop.
            var cmcp = new
            {
                orderDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                accountId = accountId,
                customCode = "JIAOYIZHUSHOU",
                warehouse = whCode,
                orderId = orderInfo.PackageNumber,
                expModel = split.ChannelCode,
                totalQuantity = totalquantity,
                Weight = 1,
                barrelwood = CompanyInfoConfig.TryGetValue(configValues, "Barcode"),
                netWeight = DeclareWeight,
                volume = CompanyInfoConfig.TryGetValueNumber(configValues, "Length") * CompanyInfoConfig.TryGetValueNumber(configValues, "Width") * CompanyInfoConfig.TryGetValueNumber(configValues, "Height"),
                cadweight = DeclareWeight,
                actualvalue = DeclareValue,
                costcur = "USD",
                forecastshut = CompanyInfoConfig.TryGetValue(configValues, "Forecastshut"),
                Clearancetype = "2",
                isCarryBat = decltype,
                taxnumber = orderInfo.TaxId,
                contentsattribute = CompanyInfoConfig.TryGetValue(configValues, "Contentsattribute"),
                distributorflag = CompanyInfoConfig.TryGetValue(configValues, "Distributorflag"),
                distributorcode = CompanyInfoConfig.TryGetValue(configValues, "Distributorcode"),
                undeliveryoption = CompanyInfoConfig.TryGetValue(configValues, "Undeliveryoption"),
                printcode = CompanyInfoConfig.TryGetValue(configValues, "Printcode"),
                tariff = CompanyInfoConfig.TryGetValue(configValues, "Tariff"),
                invoiceflag = CompanyInfoConfig.TryGetValue(configValues, "Invoiceflag"),
                orderremark = CompanyInfoConfig.TryGetValue(configValues, "Packagingtype"),
                shipnote = CompanyInfoConfig.TryGetValue(configValues, "Shipnote"),
                Mailflag = CompanyInfoConfig.TryGetValue(configValues, "Mailflag"),
                Shippingaddress = new
                {
                    Aneng = sender.Name,
                    Consignor = sender.Name,
                    Shipperszip = sender.PostCode,
                    Shipphone = sender.Tel,
                    phone = sender.Phone,
                    ShipEmail = sender.Email,
                    CountryCode = sender.CountryCode,
                    Consigneeprovince = sender.Province.Replace("sheng", "").ToUpper(),
                    Shippingcity = sender.City.Replace("shi", "").ToUpper(),
                    Shippingaddress = sender.StreetAddress,
                    Fargozone = sender.County,
                    Carriecompany = sender.Name
                },
                Consigneedata = new
                {
                    Aneng = orderInfo.Contact,
                    Consignee = orderInfo.Contact,
                    ConsigneRcode = orderInfo.PostCode,
                    Consigheigt = GetMobile(orderInfo.Tel, orderInfo.Phone),
                    Consiphone = orderInfo.Phone,
                    Consicode = orderInfo.GetCountryCode(),
                    Consigneeprovince = orderInfo.Province,
                    Shippingcity = orderInfo.City,
                    Fargozone = orderInfo.County,
                    Shippingaddress = orderInfo.Address,
                    Msngrcompany = orderInfo.Contact
                },
                goodsItemList = new System.Collections.ArrayList
                {
                    new {
                // The box dimensions are sent as the raw config strings, while volume above uses
                // their numeric forms.
                length=CompanyInfoConfig.TryGetValue(configValues, "Length"),
                width=CompanyInfoConfig.TryGetValue(configValues, "Width"),
                height=CompanyInfoConfig.TryGetValue(configValues, "Height"),
                weight=DeclareWeight,    // 单箱重量三位小数点，必须传
                description = CompanyInfoConfig.TryGetValue(configValues, "description"),
                innerNo=1,
                qty=1,
                nameList=goodsItems
                  }
                }
            };

            // franceChina sends the goods lines directly as goodsItemList, using the entries that
            // carry skuCode, instead of wrapping them in a box.
            var franceChina = new
            {
                orderDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                accountId = accountId,
                customCode = "JIAOYIZHUSHOU",
                warehouse = whCode,
                orderId = orderInfo.PackageNumber,
                expModel = split.ChannelCode,
                totalQuantity = totalquantity,
                Weight = 1,
                Barcode = CompanyInfoConfig.TryGetValue(configValues, "Barcode"),
                netWeight = DeclareWeight,
                cadweight = DeclareWeight,
                actualvalue = DeclareValue,
                costcur = "USD",
                forecastshut = CompanyInfoConfig.TryGetValue(configValues, "Forecastshut"),
                Clearancetype = "2",
                isCarryBat = decltype,
                taxnumber = orderInfo.TaxId,
                contentsattribute = CompanyInfoConfig.TryGetValue(configValues, "Contentsattribute"),
                distributorflag = CompanyInfoConfig.TryGetValue(configValues, "Distributorflag"),
                distributorcode = CompanyInfoConfig.TryGetValue(configValues, "Distributorcode"),
                undeliveryoption = CompanyInfoConfig.TryGetValue(configValues, "Undeliveryoption"),
                Shippingaddress = new
                {

                    Aneng = sender.Name,
                    Consignor = sender.Name,
                    Shipperszip = sender.PostCode,
                    Shipphone = sender.Tel,
                    phone = sender.Phone,
                    ShipEmail = sender.Email,
                    CountryCode = sender.CountryCode,
                    Consigneeprovince = sender.Province.Replace("sheng", "").ToUpper(),
                    Shippingcity = sender.City.Replace("shi", "").ToUpper(),
                    Shippingaddress = sender.StreetAddress,
                    Fargozone = sender.County,
                    Carriecompany = sender.Name
                },
                Consigneedata = new
                {
                    Aneng = orderInfo.Contact,
                    Consignee = orderInfo.Contact,
                    ConsigneRcode = orderInfo.PostCode,
                    Consigheigt = GetMobile(orderInfo.Tel, orderInfo.Phone),
                    Consiphone = orderInfo.Phone,
                    Consicode = orderInfo.GetCountryCode(),
                    Consigneeprovince = orderInfo.Province,
                    Shippingcity = orderInfo.City,
                    Fargozone = orderInfo.County,
                    Shippingaddress = orderInfo.Address,
                    Msngrcompany = orderInfo.Contact

                },
                goodsItemList = cmcpGoodsItems
            };
            // Addition adds the Decltype, Declway, Ishomeadd and Pkgshape config values and sends
            // the plain goods lines as goodsItemList; it has no totalQuantity.
            var Addition = new
            {
                orderDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                accountId = accountId,
                customCode = "JIAOYIZHUSHOU",
                warehouse = whCode,
                orderId = orderInfo.PackageNumber,
                expModel = split.ChannelCode,
                Barcode = CompanyInfoConfig.TryGetValue(configValues, "Barcode"),
                netWeight = DeclareWeight,
                cadweight = DeclareWeight,
                actualvalue = DeclareValue,
                costcur = "USD",
                forecastshut = CompanyInfoConfig.TryGetValue(configValues, "Forecastshut"),
                Clearancetype = "2",
                isCarryBat = decltype,
                taxnumber = orderInfo.TaxId,
                Decltype = CompanyInfoConfig.TryGetValue(configValues, "Decltype"),
                Declway = CompanyInfoConfig.TryGetValue(configValues, "Declway"),
                Ishomeadd = CompanyInfoConfig.TryGetValue(configValues, "Ishomeadd"),
                Pkgshape = CompanyInfoConfig.TryGetValue(configValues, "Pkgshape"),
                Shippingaddress = new
                {

                    Aneng = sender.Name,
                    Consignor = sender.Name,
                    Shipperszip = sender.PostCode,
                    Shipphone = sender.Tel,
                    phone = sender.Phone,
                    ShipEmail = sender.Email,
                    CountryCode = sender.CountryCode,
                    Consigneeprovince = sender.Province.Replace("sheng", "").ToUpper(),
                    Shippingcity = sender.City.Replace("shi", "").ToUpper(),
                    Shippingaddress = sender.StreetAddress,
                    Fargozone = sender.County,
                    Carriecompany = sender.Name
                },
                Consigneedata = new
                {
                    Aneng = orderInfo.Contact,
                    Consignee = orderInfo.Contact,
                    ConsigneRcode = orderInfo.PostCode,
                    Consigheigt = GetMobile(orderInfo.Tel, orderInfo.Phone),
                    Consiphone = orderInfo.Phone,
                    Consicode = orderInfo.GetCountryCode(),
                    Consigneeprovince = orderInfo.Province,
                    Shippingcity = orderInfo.City,
                    Fargozone = orderInfo.County,
                    Shippingaddress = orderInfo.Address,
                    Msngrcompany = orderInfo.Contact
                },
                goodsItemList = goodsItems
            };

            // boat moves the goods lines to a top-level nameList and sends one box in
            // goodsItemList; its box uses the keys "high" and "Weight" rather than "height" and
            // "weight".
            var boat = new
            {
                orderDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                accountId = accountId,
                customCode = "JIAOYIZHUSHOU",
                warehouse = whCode,
                orderId = orderInfo.PackageNumber,
                expModel = split.ChannelCode,
                Barcode = CompanyInfoConfig.TryGetValue(configValues, "Barcode"),
                netWeight = DeclareWeight,
                cadweight = DeclareWeight,
                actualvalue = DeclareValue,
                costcur = "USD",
                forecastshut = CompanyInfoConfig.TryGetValue(configValues, "Forecastshut"),
                Clearancetype = "2",
                isCarryBat = decltype,
                taxnumber = orderInfo.TaxId,
                Decltype = CompanyInfoConfig.TryGetValue(configValues, "Decltype"),
                Declway = CompanyInfoConfig.TryGetValue(configValues, "Declway"),
                Ishomeadd = CompanyInfoConfig.TryGetValue(configValues, "Ishomeadd"),
                Pkgshape = CompanyInfoConfig.TryGetValue(configValues, "Pkgshape"),
                Shippingaddress = new
                {

                    Aneng = sender.Name,
                    Consignor = sender.Name,
                    Shipperszip = sender.PostCode,
                    Shipphone = sender.Tel,
                    phone = sender.Phone,
                    ShipEmail = sender.Email,
                    CountryCode = sender.CountryCode,
                    Consigneeprovince = sender.Province.Replace("sheng", "").ToUpper(),
                    Shippingcity = sender.City.Replace("shi", "").ToUpper(),
                    Shippingaddress = sender.StreetAddress,
                    Fargozone = sender.County,
                    Carriecompany = sender.Name
                },
                Consigneedata = new
                {
                    Aneng = orderInfo.Contact,
                    Consignee = orderInfo.Contact,
                    ConsigneRcode = orderInfo.PostCode,
                    Consigheigt = GetMobile(orderInfo.Tel, orderInfo.Phone),
                    Consiphone = orderInfo.Phone,
                    Consicode = orderInfo.GetCountryCode(),
                    Consigneeprovince = orderInfo.Province,
                    Shippingcity = orderInfo.City,
                    Fargozone = orderInfo.County,
                    Shippingaddress = orderInfo.Address,
                    Msngrcompany = orderInfo.Contact
                },
                nameList = goodsItems,
                goodsItemList = new System.Collections.ArrayList
                {
                    new {
                    length=CompanyInfoConfig.TryGetValue(configValues, "Length"),
                    width=CompanyInfoConfig.TryGetValue(configValues, "Width"),
                    high=CompanyInfoConfig.TryGetValue(configValues, "Height"),
                    Weight=DeclareWeight,  // 单箱重量三位小数点，必须传
                    description = CompanyInfoConfig.TryGetValue(configValues, "description"),
                    innerNo=1,
                    qty=1,
                     }
                }
            };

            // Warehouse code "3" is split further by channel code: "04" gives the boat layout and
            // any other channel gives Addition. An unknown warehouse code returns an empty string,
            // which is still signed and posted by GetSubmitData.
            switch (split.WarehouseCode)
            {
                case "0": return JsonConvert.SerializeObject(yto);
                case "1": return JsonConvert.SerializeObject(cmcp);
                case "2": return JsonConvert.SerializeObject(franceChina);
                case "3":
                    if (split.ChannelCode == "04")
                    {
                        return JsonConvert.SerializeObject(boat);
                    }
                    else
                    {
                        return JsonConvert.SerializeObject(Addition);
                    }
                default: return string.Empty;
            }
        }

        #region Private 帮助方法
        /// <summary>
        /// Returns the Base64 of the MD5 hash of the UTF-8 bytes of json followed by key, so the
        /// 16-byte hash always gives a 24-character string.
        /// </summary>
        private static string GetMd5(string json, string key)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(json + key));

            return Convert.ToBase64String(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Reads two hex characters per byte, so "0A1F" gives {0x0A, 0x1F}; the buffer is sized to
        /// half the string length after the replace.
        /// </summary>
        private static byte[] HexStringToByteArray(string s)//十六进制字符串转字节数组
        {
            // Runs of three spaces are reduced to one before the length is taken, which changes
            // the length used for the buffer.
            s = s.Replace("   ", " ");

            byte[] buffer = new byte[s.Length / 2];
            for (int i = 0; i < s.Length; i += 2)
            {
                buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return buffer;
        }



        /// <summary>
        /// 获取手机号码
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="phone"></param>
        /// <returns></returns>
        private static string GetMobile(string mobile, string phone)
        {
            // A null, empty or whitespace-only mobile falls back to phone, which is returned even
            // if it is blank too.
            if (string.IsNullOrWhiteSpace(mobile))
            {
                return phone;
            }

            return mobile;

        }


        #endregion

        #region 获取快船渠道信息
        /// <summary>
        /// Posts an empty body with default headers and maps each entry of the response's data
        /// array to a channel, using businessCode as Code and businessName as Title.
        /// </summary>
        public static List<JsonChannel> GetLogisticsChannels(ILogisticsCompanyInfo info)
        {
            var _url = CompanyInfo.Service.QueryChannelUri;

            // The same IsDebug and sandbox submit URI test decides whether the sandbox channel
            // query URI is used.
            if (ConfigurationManager.AppSettings["IsDebug"] == "true" && !string.IsNullOrWhiteSpace(CompanyInfo.Service.SandboxSubmitUri))
            {
                _url = CompanyInfo.Service.SandboxQueryChannelUri;
            }

            string Responsestr = Encoding.UTF8.GetString(RequestLogisticsInfo.HttpWebClient(_url, new RequestHeadData(), string.Empty));

            JObject res = JObject.Parse(Responsestr);

            // There is no error handling here, so a response without a data array or one that is
            // not JSON throws to the caller.
            var datas = res["data"].Value<JArray>();

            List<JsonChannel> list = new List<JsonChannel>();
            foreach (JObject odata in datas)
            {
                // A missing businessCode or businessName leaves that property null instead of
                // skipping the entry.
                JsonChannel child = new JsonChannel { Code = odata.Value<string>("businessCode"), Title = odata.Value<string>("businessName") };
                list.Add(child);
            }

            return list;

        }
        #endregion

    }
}
