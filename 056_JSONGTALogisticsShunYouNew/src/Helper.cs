/*
 * Holds the state and calls the carrier plug-in shares. The static Company field is set by the
 * ShunYouNewLogistics constructor, and it keys the stored credentials, the data file name and the
 * API root. ValidationLogin checks the stored customer name and code and falls back to the login
 * dialog when they are not usable. Post wraps each request as {customerName, customerCode, data},
 * reads "ack" and unwraps "data"; GetChannels and Submit both go through it, using addresses taken
 * from app settings. Submit turns one ShunYouOrder into one package and writes the carrier's
 * answer back to the host order. Company must be set before any call, because everything else here
 * reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.ShunYouNew
{
    public static class Helper
    {
        /// <summary>
        /// Static, so every ShunYouNewLogistics instance shares it and the last constructor to run
        /// decides its value. LogisticsClientHelper.Read and Save use it as the key, and
        /// GetSendFileName and CreadOrderUri return empty strings unless it is the expected enum
        /// member.
        /// </summary>
        public static LogisticsCompany Company;

        /// <summary>
        /// Returns true with no UI only when the stored array has exactly two entries and both are
        /// non-blank. Otherwise it returns whether the user confirmed the dialog. For example, a
        /// stored {"abc", " "} has a blank code, so the dialog opens.
        /// </summary>
        public static bool ValidationLogin()
        {
            string[] inf = LogisticsClientHelper.Read(Company);
            if (inf != null && inf.Length == 2 && !(string.IsNullOrWhiteSpace(inf[0]) || string.IsNullOrWhiteSpace(inf[1])))
            {
                return true;
            }
            else
            {
                return ShowLoginWindow();
            }
        }

        /// <summary>
        /// The login dialog, opened apart so that a saved account is checked without loading the window.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static bool ShowLoginWindow()
        {
            return LoginWindow.ShowWindow();
        }

        /// <summary>
        /// Returns the stored array as read, without the length and blank checks that
        /// ValidationLogin makes.
        /// </summary>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        /// <summary>
        /// Returns the full path of ShunYouNewSendAddress.xml inside AppUtility.DataPath, or an
        /// empty string for any other company.
        /// </summary>
        public static string GetSendFileName()
        {
            if (Helper.Company == LogisticsCompany.新顺友)
            {
                return System.IO.Path.Combine(JSON.GTA.AppUtility.DataPath, "ShunYouNewSendAddress.xml");
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns a format string with one {0} placeholder, which callers fill with an API method
        /// name such as "getPackagesLabel". A non-blank app setting wins, then the sandbox root,
        /// then the production root. For another company the result is an empty string, and
        /// formatting it still gives an empty string.
        /// </summary>
        public static string CreadOrderUri()
        {
            if (Helper.Company == LogisticsCompany.新顺友)
            {
                // appSettings "ShunYouNew:Host" points the plug-in at another service root (ending in "/").
                var host = System.Configuration.ConfigurationManager.AppSettings["ShunYouNew:Host"];
                if (!string.IsNullOrWhiteSpace(host))
                {
                    return host + "{0}";
                }
                // LogisticsHelper.IsSandBox picks the sandbox root over production only when no
                // host setting is present.
                if (LogisticsHelper.IsSandBox())
                {
                    return "https://api.sandbox.sypost.com/logistics/{0}";
                }
                return "https://api.sypost.com/logistics/{0}";
            }
            return string.Empty;
        }
    

        /// <summary>
        /// The address of a call whose method no file names (appSettings "ShunYouNew:SubmitUri",
        /// "ShunYouNew:QueryChannelUri"); unset, the call fails saying so.
        /// </summary>
        public static string GetServiceUri(string name)
        {
            // The key is "ShunYouNew:" plus the name, so "SubmitUri" reads "ShunYouNew:SubmitUri".
            // Unlike CreadOrderUri, the value is a complete address with no placeholder.
            var uri = System.Configuration.ConfigurationManager.AppSettings["ShunYouNew:" + name];
            if (string.IsNullOrWhiteSpace(uri))
                throw new Exception(string.Format("未配置新顺友的服务地址(ShunYouNew:{0})", name));
            return uri;
        }

        /// <summary>
        /// Posts the saved customer name and code with the data, as every call of the carrier does;
        /// returns the answer's data, or throws its "errorCode:errorMsg".
        /// </summary>
        static JObject Post(string uri, object data)
        {
            // Credentials are read from the store on every call, so a login saved in between takes
            // effect on the next request.
            string[] inf = GetCusPas();
            var postData = JsonConvert.SerializeObject(new { customerName = inf[0], customerCode = inf[1], data = data });
            using (WebClient wc = new WebClient())
            {
                wc.Headers["Content-Type"] = "application/json";
                // Both the request body and the reply are UTF-8. WebClient.UploadData posts by
                // default and throws WebException on an HTTP error status, before the "ack" check
                // is reached.
                var jom = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(uri, Encoding.UTF8.GetBytes(postData))));
                if (jom["ack"].Value<string>() != "success")
                    throw new Exception(jom["errorCode"].Value<string>() + ":" + jom["errorMsg"].Value<string>());
                return jom["data"].Value<JObject>();
            }
        }

        /// <summary>
        /// The carrier's channels: code and Chinese name of each shipping method.
        /// </summary>
        public static List<Channels> GetChannels()
        {
            // Sends an empty data object and maps each entry of "resultList", keeping the order of
            // the reply.
            return Post(GetServiceUri("QueryChannelUri"), new { })["resultList"].Value<JArray>()
                .Select(t => new Channels { Code = t.Value<string>("shippingMethodCode"), Name = t.Value<string>("shippingMethodCnName") }).ToList();
        }

        /// <summary>
        /// Sends one order as one package (skipped once submitted); the carrier's tracking number, or
        /// its own order number while it has none, goes back to the host order with that order number.
        /// </summary>
        public static bool Submit(ShunYouOrder order, Addresser sender)
        {
            // Orders already submitted are skipped and their ErrorMessage is left unchanged.
            if (order.IsSubmitted)
                return false;
            // Error holds the joined IDataErrorInfo messages. A non-blank value is shown as
            // ErrorMessage and no request is sent.
            if (!string.IsNullOrWhiteSpace(order.Error))
            {
                order.ErrorMessage = order.Error;
                return false;
            }
            try
            {
                // A null product list counts as empty, so both totals are 0 and productList is an
                // empty array.
                var products = order.ContainProduct ?? new System.Collections.ObjectModel.ObservableCollection<OrderProduct>();
                // Each total multiplies per unit by quantity. For lines of value 5 × 2 and 3 × 1,
                // declareValue is 13; weight is summed the same way.
                var declareValue = products.Sum(p => p.DeclareValue * p.Quantity);
                var weight = products.Sum(p => p.Weight * p.Quantity);
                // Billid is sent as both syOrderNo and trackingNumber. Dimensions are always 0,
                // "\r\n" is removed from the street, and shipperCountry is fixed to "CN". With no
                // sender, every shipper field is "". The shipper phone falls back to Mobile only
                // when Tel is null, not when it is empty.
                var package = new
                {
                    customerOrderNo = order.Refernumb,
                    syOrderNo = order.Billid,
                    trackingNumber = order.Billid,
                    shippingMethodCode = order.Channelid.Code,
                    declareValue = declareValue,
                    length = 0,
                    width = 0,
                    height = 0,
                    totalWeight = weight,
                    shipToName = order.ReName,
                    shipToCountry = order.Country,
                    shipToPostCode = order.RecPost,
                    shipToProvince = order.ReProvince,
                    shipToCity = order.ReCity,
                    shipToStreet = (order.Recaddr ?? string.Empty).Replace("\r\n", ""),
                    shipToTel = order.Rectel,
                    shipToMobile = order.RecMobile,
                    shipToEmail = order.RecEmail,
                    shipToCode = order.RecipientTaxNumber,
                    shipToIossCode = order.IossVatId,
                    shipperName = sender?.Name ?? "",
                    shipperTel = sender?.Tel ?? sender?.Mobile ?? "",
                    shipperPostCode = sender?.Zip ?? "",
                    shipperProvince = sender?.Province ?? "",
                    shipperCity = sender?.City ?? "",
                    shipperCountry = "CN",
                    shipperStreet = sender?.Street ?? "",
                    shipperEmail = sender?.Email ?? "",
                    goodsType = "000",
                    productList = products.Select(p => new
                    {
                        sku = p.Sku,
                        productNameEn = p.NameEn,
                        productNameCn = p.NameCn,
                        quantity = p.Quantity,
                        declareValue = p.DeclareValue,
                        customsCode = p.HsCode
                    }).ToArray()
                };
                // The package list holds just this package. First() throws on an empty
                // "resultList", and the catch below turns that into ErrorMessage.
                var result = Post(GetServiceUri("SubmitUri"), new { packageList = new ArrayList { package } })["resultList"].Value<JArray>().First();
                if (result.Value<string>("processStatus") == "success")
                {
                    var syOrderNo = result.Value<string>("syOrderNo");
                    var trackingNumber = result.Value<string>("trackingNumber");
                    // The tracking number falls back to the carrier's order number. For example,
                    // trackingNumber "" and syOrderNo "SY1" give "SY1" as the tracking number,
                    // with "SY1" also passed as the last argument.
                    order.Source.NewLogistics = new LogisticsResult2(string.IsNullOrWhiteSpace(trackingNumber) ? syOrderNo : trackingNumber,
                        order.Channelid.Name, declareValue, weight, syOrderNo);
                    order.IsSubmitted = true;
                    order.ErrorMessage = string.Empty;
                    return true;
                }
                // Each error becomes "code:msg;", so two errors read as "E1:a;E2:b;".
                order.ErrorMessage = string.Concat(result["errorList"].Select(e => e.Value<string>("errorCode") + ":" + e.Value<string>("errorMsg") + ";"));
            }
            catch (Exception ex)
            {
                // Failures from the network, a missing address setting or reply parsing all land
                // here. Submit therefore reports through ErrorMessage and returns false instead of
                // throwing.
                order.ErrorMessage = ex.Message;
            }
            return false;
        }
    }
}
