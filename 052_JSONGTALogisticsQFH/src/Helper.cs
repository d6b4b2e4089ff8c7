/*
 * Talks to a carrier's JSON web service over HTTP. The static constructor fixes the base address
 * once, and credentials come from a saved store that holds one entry. Post sends a body with a
 * userToken header and an optional MD5 sign header. GetChannels and Submit both parse replies
 * carrying success, code and msg: a failed reply becomes an exception in GetChannels and an order
 * message in Submit. Post reads element 0 of the saved credentials, so a credential must be saved
 * first, for example through ValidationLogin.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.QFH
{
    public static class Helper
    {
        /// <summary>
        /// Resolved once, the first time the class is used, so changing the setting needs a
        /// restart. PrintLabels appends "/order/printOrder" to it.
        /// </summary>
        public static readonly string Url;
        static Helper()
        {
            Url = string.Empty;
            // appSettings "QFH:Host" points the plug-in at another service root (no ending "/").
            var host = System.Configuration.ConfigurationManager.AppSettings["QFH:Host"];
            // A non-empty setting wins over the built-in addresses below.
            if (!string.IsNullOrEmpty(host))
            {
                Url = host;
            }
            else if (LogisticsHelper.IsSandBox())
            {
                Url = "http://jyzs.qfh56.com:9696/api";
            }
            else
            {
                Url = "http://jyzs.qfh56.com:9696/api";
            }
        }
        /// <summary>
        /// Returns every saved entry trimmed, or null when nothing is saved. Callers treat element
        /// 0 as the user token.
        /// </summary>
        public static string[] GetAccountPwd()
        {
            var credentials = LogisticsClientHelper.Read(LogisticsCompany.QFH);
            if (credentials == null) { return null; }
            return credentials.Select(o => { return o.Trim(); }).ToArray();
        }
        public static bool ValidationLogin()
        {
            var credentials = LogisticsClientHelper.Read(LogisticsCompany.QFH);
            // Passes only with exactly one non-blank entry. No entry, a blank one or two entries
            // open the login dialog, and the dialog's result becomes the return value.
            if (credentials != null && credentials.Length == 1 && !string.IsNullOrWhiteSpace(credentials[0])) { return true; }
            return LoginWindow.ShowWindow();
        }

        /// <summary>
        /// The address of a carrier service the code does not name (appSettings "QFH:SubmitUri",
        /// "QFH:QueryChannelUri"); unset, the call fails saying so.
        /// </summary>
        public static string GetServiceUri(string name)
        {
            // The key is the name with a "QFH:" prefix: "SubmitUri" reads "QFH:SubmitUri".
            var uri = System.Configuration.ConfigurationManager.AppSettings["QFH:" + name];
            if (string.IsNullOrWhiteSpace(uri))
                throw new Exception(string.Format("未配置QFH的服务地址(QFH:{0})", name));
            return uri;
        }

        /// <summary>
        /// Posts the JSON with the saved user token, and the MD5 of the sign text when there is one.
        /// </summary>
        public static string Post(string uri, string json, string sign)
        {
            using (var webClient = new System.Net.WebClient())
            {
                // Takes the first saved entry, so a credential must already be saved or this line
                // throws.
                webClient.Headers["userToken"] = GetAccountPwd()[0];
                webClient.Headers["Content-Type"] = "application/json;charset=utf-8";
                if (!string.IsNullOrWhiteSpace(sign))
                    webClient.Headers["sign"] = GetStrMd5(sign);
                // A null body is sent as empty bytes, and the reply bytes are decoded as UTF-8. An
                // HTTP error status surfaces as a WebException from UploadData.
                return Encoding.UTF8.GetString(webClient.UploadData(uri, "post", Encoding.UTF8.GetBytes(json ?? string.Empty)));
            }
        }

        /// <summary>        
        /// 字符串的MD5加密        
        /// </summary>        
        public static string GetStrMd5(string ConvertString)
        {
            // The input is trimmed before hashing, so " a" and "a" give the same digest. A null
            // input throws here.
            string strResult = ConvertString.Trim();
            string newStrResult = "";
            byte[] b = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(strResult));
            for (int i = 0; i < b.Length; i++)
            {
                // "X2" writes each byte as two uppercase hex digits (0x0A becomes "0A"), so the
                // 16-byte digest gives 32 characters.
                newStrResult += b[i].ToString("X2");
            }
            return newStrResult;
        }

        /// <summary>
        /// The carrier's channels: code and Chinese name of each entry of "channelInfos".
        /// </summary>
        public static List<MyTypes> GetChannels()
        {
            // Posts with no body and no sign header, so only the token identifies the caller.
            var jo = JObject.Parse(Helper.Post(Helper.GetServiceUri("QueryChannelUri"), null, null));
            // A false success flag becomes an exception whose message is code and msg joined by a
            // full-width colon.
            if (!jo["success"].Value<bool>())
                throw new Exception(jo["code"].Value<string>() + "：" + jo["msg"].Value<string>());
            return jo["channelInfos"].Value<JArray>().Select(t => new MyTypes { Value = t.Value<string>("code"), Name = t.Value<string>("cnName") }).ToList();
        }

        /// <summary>
        /// Sends one order (skipped once submitted); the carrier's tracking number goes back to the
        /// host order, its error to the order's message.
        /// </summary>
        public static bool Submit(QFHOrder order, Addresser sender)
        {
            // Checks run in order: already sent, then the order's own validation text, then a
            // missing channel. Each check stops the send and returns false.
            if (order.IsSubmitted)
                return false;
            if (!string.IsNullOrWhiteSpace(order.Error))
            {
                order.ErrorMessage = order.Error;
                return false;
            }
            if (order.Apmethod == null)
            {
                order.ErrorMessage = "请选择物流渠道";
                return false;
            }
            try
            {
                var token = Helper.GetAccountPwd()[0];
                // The sign covers the channel and the receiver's fields in this order.
                var sign = token + order.Apmethod.Value + order.RefNo + order.Apname + order.Apdestination + order.Province + order.City
                    + order.Apaddress + (order.Address2 ?? string.Empty) + "null" + order.ApTel + order.ApMobile + order.ZipCode;
                // Anything thrown from here on, including int.Parse failures inside GetSubmitJson,
                // ends in the catch below as the order's message.
                var jo = JObject.Parse(Helper.Post(Helper.GetServiceUri("SubmitUri"), GetSubmitJson(order, sender, token), sign));
                if (jo["success"].Value<bool>())
                {
                    var trackingNumber = jo["logistics_no"].Value<string>();
                    // Totals are unit value or weight times count summed over products: lines of
                    // 2.0×3 and 5.0×1 give 11.0.
                    order.Source.NewLogistics = new LogisticsResult2(trackingNumber, order.Apmethod.Name,
                        order.ContainProduct.Sum(p => p.DelcareValue * p.Count), order.ContainProduct.Sum(p => p.Weigth * p.Count), order.Apmethod.Value);
                    order.IsSubmitted = true;
                    order.ErrorMessage = string.Empty;
                    return true;
                }
                // IsSubmitted stays false on a rejected reply, so a later call sends the order
                // again.
                order.ErrorMessage = jo["code"].Value<string>() + "：" + jo["msg"].Value<string>();
            }
            catch (Exception ex)
            {
                order.ErrorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// The anonymous property names become the JSON keys exactly, including the capitalised
        /// "Street2", so renaming one changes what is sent. Charged, ItemType and PracelType must
        /// hold integer text, or int.Parse throws a FormatException.
        /// </summary>
        static string GetSubmitJson(QFHOrder order, Addresser sender, string token)
        {
            // Holds one entry per product with its unit price and unit count. Every entry carries
            // the order's currency.
            var declareInfos = new ArrayList();
            foreach (var product in order.ContainProduct)
            {
                declareInfos.Add(new
                {
                    currency = order.Currency,
                    hsCode = product.HsCodes,
                    name = product.CnName,
                    nameEn = product.EnName,
                    unitPrice = product.DelcareValue,
                    unitNum = product.Count,
                    sku = product.Sku,
                    weight = product.Weigth
                });
            }
            return JsonConvert.SerializeObject(new
            {
                charged = int.Parse(order.Charged),
                declareType = int.Parse(order.ItemType),
                channelCode = order.Apmethod.Value,
                packageNumber = order.RefNo,
                remark = order.Apnote,
                parcelType = int.Parse(order.PracelType),
                taxId = order.CpfId,
                userToken = token,
                ioss = order.IossVatId,
                isTaxed = order.IsTaxed,
                trackingNumber = order.Aptracking,
                totalWeight = order.ContainProduct.Sum(p => p.Weigth * p.Count),
                declareInfos = declareInfos,
                receiverInfo = new
                {
                    street = order.Apaddress,
                    Street2 = order.Address2 ?? string.Empty,
                    city = order.City,
                    name = order.Apname,
                    countryCode = order.Apdestination,
                    phone = order.ApMobile,
                    tel = order.ApTel,
                    zipCode = order.ZipCode,
                    province = order.Province,
                    email = order.Email
                },
                senderInfo = new
                {
                    street = sender.Street,
                    city = sender.City,
                    countryCode = sender.Country,
                    phone = sender.Mobile,
                    name = sender.Name,
                    zipCode = sender.Zip,
                    province = sender.Province,
                    tel = sender.Tel
                }
            });
        }
    }
}
