/*
 * Calls the carrier's REST service for warehouses, channels, labels and order creation. Every
 * address comes from appSettings under "OneWorld:". Each request uses a fresh WebClient that
 * carries a JSON content type and an Authorization header built from the saved account at that
 * moment, so the account must be saved before any call. Replies pass through Data, which unwraps
 * the Succeeded/Data envelope or throws the carrier's Code and Message. Submit turns an order into
 * JSON with GetSubmitJson, posts it and writes the result into the host order; on failure it
 * records the message on the order instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.OneWorld
{
    /// <summary>
    /// The carrier's REST service: its address (appSettings "OneWorld:Host" and the service addresses
    /// the code does not name), the saved customer id and token, the signed Authorization header,
    /// and the calls the windows make.
    /// </summary>
    public static class Helper
    {
        static string Setting(string name)
        {
            // For example, Setting("PrintUri") reads the key "OneWorld:PrintUri". An empty or
            // whitespace value counts as unset and throws with the key in the message.
            var value = ConfigurationManager.AppSettings["OneWorld:" + name];
            if (string.IsNullOrWhiteSpace(value))
                throw new Exception(string.Format("未配置OneWorld的服务地址(OneWorld:{0})", name));
            return value;
        }

        /// <summary>
        /// The API root, ending in "/" (parcels are under "parcels/").
        /// </summary>
        public static string GetUrl()
        {
            return Setting("Host");
        }

        /// <summary>
        /// The saved customer id and token.
        /// </summary>
        public static string[] GetAccount()
        {
            return LogisticsClientHelper.Read(LogisticsCompany.OneWorld);
        }

        public static bool ValidationLogin()
        {
            var account = GetAccount();
            // The user counts as logged in only when the account has exactly two parts and both
            // are non-blank; otherwise the login window's result is returned.
            if (account != null && account.Length == 2 && !string.IsNullOrWhiteSpace(account[0]) && !string.IsNullOrWhiteSpace(account[1]))
                return true;
            return LoginWindow.ShowWindow();
        }

        /// <summary>
        /// "Hc-OweDeveloper customerId;token;ticks" for the saved account.
        /// </summary>
        public static string GetAuthorization()
        {
            var account = GetAccount();
            // Only the part count is checked here. Any parts past the second are ignored.
            if (account == null || account.Length < 2)
                throw new Exception("需填写授权信息");
            // The current local tick count is the third part, so each header built at a different
            // moment differs.
            return string.Format("{0} {1};{2};{3}", "Hc-OweDeveloper", account[0], account[1], DateTime.Now.Ticks);
        }

        static WebClient Client()
        {
            var client = new WebClient();
            client.Headers["Content-Type"] = "application/json";
            // The header is computed once, when the client is built, so it holds the ticks and the
            // account of that moment.
            client.Headers["Authorization"] = GetAuthorization();
            return client;
        }

        /// <summary>
        /// The answer's Data when it succeeded, else the carrier's error as an exception.
        /// </summary>
        static JObject Data(string answer)
        {
            var jo = JObject.Parse(answer);
            if (jo.Value<bool>("Succeeded"))
                return jo.Value<JObject>("Data");
            var error = jo["Error"] as JObject;
            // When Error is not an object, the whole reply text becomes the exception message.
            throw new Exception(error == null ? answer : string.Format("Code:{0},Message:{1}", error.Value<string>("Code"), error.Value<string>("Message")));
        }

        public static List<MyTypes> GetWarehouses()
        {
            using (var client = Client())
            {
                var data = JToken.Parse(Encoding.UTF8.GetString(client.DownloadData(GetUrl() + "warehouses")));
                // The warehouse reply is accepted in two shapes. An object is treated as the
                // envelope, converted back to text for Data, and its "Warehouses" array is used;
                // anything else is cast to an array as it stands.
                var list = data is JObject ? Data(data.ToString()).Value<JArray>("Warehouses") : (JArray)data;
                return list.Select(w => new MyTypes { Name = w.Value<string>("Name"), Value = w.Value<string>("Code") }).ToList();
            }
        }

        public static List<MyTypes> GetChannels()
        {
            using (var client = Client())
            {
                // The channel address is the full QueryChannelUri setting and is not built from
                // GetUrl.
                var data = Data(Encoding.UTF8.GetString(client.DownloadData(Setting("QueryChannelUri"))));
                return data.Value<JArray>("ShippingMethods").Select(c => new MyTypes { Name = c.Value<string>("Name"), Value = c.Value<string>("Code") }).ToList();
            }
        }

        /// <summary>
        /// The labels of the parcels (ids joined by "|") as one PDF.
        /// </summary>
        public static byte[] GetLabels(string[] ids)
        {
            using (var client = Client())
            {
                // PrintUri is a format string whose {0} receives the ids. For example, ids
                // ["a","b"] fill it with "a|b".
                var bytes = client.DownloadData(string.Format(Setting("PrintUri"), string.Join("|", ids)));
                // A reply that starts with '{' is read as a JSON envelope rather than a PDF, and
                // Data throws the carrier's error. If that envelope reports success, the bytes are
                // still returned unchanged.
                if (bytes.Length > 0 && bytes[0] == '{')
                    Data(Encoding.UTF8.GetString(bytes));
                return bytes;
            }
        }

        /// <summary>
        /// Sends one order (skipped once submitted); the parcel's tracking number goes back to the
        /// host order, its id (for tracking and labels) into PostAccountId; an error to the order's message.
        /// </summary>
        public static bool Submit(OneWorldOrder order)
        {
            // No request is sent for an order already submitted, or for one whose own Error is
            // set. In the second case that error is shown as its message.
            if (order.IsSubmitted)
                return false;
            if (!string.IsNullOrWhiteSpace(order.Error))
            {
                order.ErrorMessage = order.Error;
                return false;
            }
            try
            {
                using (var client = Client())
                {
                    var data = Data(Encoding.UTF8.GetString(client.UploadData(Setting("SubmitUri"), "POST", Encoding.UTF8.GetBytes(GetSubmitJson(order)))));
                    order.Source.NewLogistics = new LogisticsResult2(data.Value<string>("TrackingNumber"), order.Channel.Name,
                        order.OrderProducts.Sum(p => p.DeclareValue * p.Quantity), order.OrderProducts.Sum(p => p.Weight * p.Quantity), order.RefNo);
                    order.IsSubmitted = true;
                    order.ErrorMessage = string.Empty;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether settings, network or the carrier's error, ends up here.
                // IsSubmitted stays false, so the order can be sent again.
                order.ErrorMessage = ex.Message;
            }
            return false;
        }

        static string GetSubmitJson(OneWorldOrder order)
        {
            // Every line and the total are declared in this one currency, whatever the order
            // holds.
            var currency = "USD";
            // An entry is added only for a non-blank number, so the list can be empty. The IOSS
            // entry takes its type from the order's TaxType rather than a fixed label.
            var taxations = new List<object>();
            if (!string.IsNullOrWhiteSpace(order.Eori))
                taxations.Add(new { TaxType = "EORI", Number = order.Eori });
            if (!string.IsNullOrWhiteSpace(order.IOSS))
                taxations.Add(new { TaxType = order.TaxType, Number = order.IOSS });
            if (!string.IsNullOrWhiteSpace(order.VatNo))
                taxations.Add(new { TaxType = "VatNo", Number = order.VatNo });
            // A missing Country or BatteryType is sent as null. Warehouse and Channel are read
            // without a null check, so both must be chosen before submitting.
            return JsonConvert.SerializeObject(new
            {
                PackageNumber = order.RefNo,
                ParcelShipper = new
                {
                    Name = order.ShippName,
                    Company = order.Company,
                    Address_1 = order.Recipient_address1,
                    Address_2 = order.Recipient_address2,
                    City = order.Recipient_city,
                    Province = order.Recipient_province,
                    Country = order.Country?.NameEN,
                    CountryCode = order.Country?.Code,
                    PostCode = order.Recipient_postcode,
                    Contact = order.ShippName,
                    Phone = order.Tel,
                    EMail = order.Email
                },
                Weight = order.OrderProducts.Sum(p => p.Weight * p.Quantity),
                ContentDetail = order.OrderProducts.Select(p => new
                {
                    SkuCode = p.Sku,
                    Title = p.Title,
                    TradeNameEn = p.NameEn,
                    TradeNameCn = p.NameCn,
                    DeclareValue = new { Currency = currency, Amount = p.DeclareValue },
                    Weight = p.Weight,
                    Quantity = p.Quantity,
                    LinkUrl = p.Url
                }),
                TotalDeclareValue = new { Currency = currency, Amount = order.OrderProducts.Sum(p => p.DeclareValue * p.Quantity) },
                WithBatteryType = order.BatteryType?.Value,
                Remark = order.Remark,
                WarehouseCode = order.Warehouse.Value,
                ShippingMethodCode = order.Channel.Value,
                ReferenceNumber = order.TrackNo,
                ParcelShipperTaxations = new { ParcelShipperTaxation = taxations }
            });
        }
    }
}
