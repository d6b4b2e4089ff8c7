/*
 * Wraps a logistics JSON HTTP API for listing shipping channels, getting tracking numbers, placing
 * orders, querying records and fetching labels. Each posted body is hand-built JSON carrying the
 * account Id, a timestamp and an MD5 signature of Id, timestamp and key. It is sent as UTF-8
 * through WebClient, and the reply is read with JObject and checked through ReturnValue or OK.
 * SubmitOrder needs a tracking number, either from the order or from a DoGetNo call, before it
 * sends PreInputSet; the EUB methods use a single request instead. List, query and print calls
 * report failure by throwing, while the submit calls set ErrorMessage on the order and return
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.IO;
using System.Windows;
using System.Web;
using System.Text.RegularExpressions;
using JSON.GTA.Controls;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.CydaTix
{
    public class LogisticsBLL
    {
        /// <summary>
        /// Holds the shared instance handed out by CreateCurrent; it is created lazily.
        /// </summary>
        private static LogisticsBLL _currentLogistics;

        /// <summary>
        /// The first call creates the instance and later calls return that same object; the class
        /// keeps no other state, so each request method depends only on its arguments.
        /// </summary>
        public static LogisticsBLL CreateCurrent()
        {
            if (_currentLogistics == null)
            {
                _currentLogistics = new LogisticsBLL();
            }

            return _currentLogistics;
        }        

        /// <summary>
        /// Posts an EmsKindList request and turns each returned channel into a MyType built from
        /// oName and cName. Any transport failure becomes NotFoundServiceException. A non-positive
        /// ReturnValue becomes UnlicensedException, because the server rejected the Id or key.
        /// </summary>
        public List<MyType> GetLogisticsWays(string appUrl,string[] datas)
        {
            using (var client = new WebClient())
            {
                var timestamp = Helper.ToTimestamp();
                var jsonStr = GetLogisticsWayJosnStr(timestamp, datas);
                string result = null;
                try
                {
                    result = Encoding.UTF8.GetString(client.UploadData(appUrl, Encoding.UTF8.GetBytes(jsonStr)));
                }
                catch
                {
                    throw new NotFoundServiceException();
                }
                if (result != null)
                {
                    var resultObj = JObject.Parse(result);
                    if (resultObj["ReturnValue"].Value<int>() > 0)
                    {
                        JArray ways = resultObj["List"].Value<JArray>();
                        var mytypes = new List<MyType>();
                        foreach (var way in ways)
                        {
                            string cName = way["cName"].Value<string>();
                            // Channels whose cName starts with 'A' are left out of the list;
                            // GetLogisticsWaysForEUB does not apply this filter.
                            if (cName != null && cName[0] != 'A')
                            {
                                string oName = way["oName"].Value<string>();
                                mytypes.Add(new MyType(oName, cName));
                            }
                        }
                        return mytypes;
                    }
                    else
                    {
                        throw new UnlicensedException("用户Id或授权密钥不正确!");
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// datas[0] is the account Id and datas[1] the key. The signature is the MD5 of their
        /// concatenation around the timestamp, e.g. Id "12", timestamp 1000, key "k" hashes
        /// "121000k". The Id is written unquoted as a JSON number, so it must be numeric text.
        /// </summary>
        private string GetLogisticsWayJosnStr(long timestamp, string[] datas)
        {
            var md5 = Helper.GenMD5(datas[0] + timestamp.ToString() + datas[1], Encoding.UTF8);
            var json = new StringBuilder();
            json.Append("{\"RequestName\":\"EmsKindList\",");
            json.Append("\"icID\":" + datas[0] + ",");
            json.Append("\"TimeStamp\":" + timestamp.ToString() + ",");
            json.Append("\"MD5\":\"" + md5 + "\"}");
            return json.ToString();
        }

        // 物流下单方法
        public bool SubmitOrder(Order order, string appUrl, string[] datas, string oddNumberType) 
        {
            // SubmitOrder returns true only after a PreInputSet reply is read with a positive OK.
            // Every failure path writes a message into order.ErrorMessage and returns false
            // instead of throwing.
            long timestamp = Helper.ToTimestamp();
            string cNo = null;//平台取号

            // Matches any character in the CJK range U+4E00 to U+9FA5, so a supplied tracking
            // number containing Chinese characters is rejected before any request is made.
            Regex regex = new Regex("[\\u4e00-\\u9fa5]"); 
            bool requestNumber = true;

            if (!string.IsNullOrWhiteSpace(order.TrackingNumber))
            {
                if (regex.IsMatch(order.TrackingNumber))
                {
                    order.ErrorMessage = "运单号不能含有汉字";
                    return false;
                }

                requestNumber = false;
                cNo = order.TrackingNumber;
            }
            // Only when the order has no tracking number is one requested from the server with
            // DoGetNo for the order's channel.
            if (requestNumber)
            {
                using (var client = new WebClient())
                {
                    var datasPost = GetNoRequestDatas(datas, timestamp, order.EMSKIND.Name);
                    JObject numberResponse;
                    try
                    {
                        numberResponse = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(appUrl, Encoding.UTF8.GetBytes(datasPost))));
                        // ReturnValue 1 carries the new number in cNo, 0 means no number could be
                        // issued for the channel, and any other code is turned into text by
                        // Helper.GetErrorMessage.
                        int result = numberResponse["ReturnValue"].Value<int>();
                        if (result == 1)
                        {
                            cNo = numberResponse["cNo"].Value<string>();
                        }
                        else if (result == 0)
                        {
                            order.ErrorMessage = string.Concat(string.Format("获取转单号失败，有可能该渠道没有资源或未定义，请联系{0}客户！", Helper.LogisticsName));
                            return false;
                        }
                        else
                        {
                            order.ErrorMessage = Helper.GetErrorMessage(result.ToString());
                            return false;
                        }
                    }
                    catch
                    {
                        // This catch covers transport errors and also a reply that fails to parse
                        // or lacks ReturnValue, so all of them produce the same connection
                        // message.
                        order.ErrorMessage = string.Concat(string.Format("服务器链接异常，请稍后再试或者联系{0}客户！", Helper.LogisticsName));
                        return false;
                    }
                 }
            }

            // Reached with an empty cNo when DoGetNo returned 1 but cNo was blank. The order is
            // also serialized to the log before giving up.
            if (string.IsNullOrWhiteSpace(cNo))
            {
                order.ErrorMessage = string.Concat(string.Format("获取转单号失败，有可能该渠道没有资源或未定义，请联系{0}客户！", Helper.LogisticsName));
                SerializeHelper.Serialize(order, SerializeType.Log);
                return false;
            }
            
            // A new timestamp, and therefore a new signature, is made for the PreInputSet request
            // instead of reusing the one sent with DoGetNo.
            timestamp = Helper.ToTimestamp();
            var uri = GetRequestData(order, timestamp, datas, cNo);
            // Counts retries after a closed-connection error. With the limit i < 3, the request is
            // sent at most four times: the first try plus three retries.
            int i = 0;
            while (true)
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        // Here the JSON text is URL-encoded before being sent as the UTF-8 body,
                        // unlike the other requests in this class, which post the raw JSON.
                        string pdfString = Encoding.UTF8.GetString(client.UploadData(appUrl, Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(uri))));
                        JObject result;
                        try
                        {
                            // A reply that is not JSON is treated as a plain-text error and copied
                            // into ErrorMessage as it is.
                            result = JObject.Parse(pdfString);
                        }
                        catch
                        {
                            order.ErrorMessage = pdfString;
                            return false;
                        }

                        int val = result["OK"].Value<int>();
                        var errArr = result["ErrList"].Value<JArray>();
                        // Each ErrList entry is handled under the single OK flag. With a positive
                        // flag every entry overwrites NewLogistics, so the last entry's numbers
                        // are the ones kept. With a zero or negative flag, the first entry's cMess
                        // is reported.
                        foreach (var entry in errArr)
                        {
                            if (val > 0)
                            {
                                string primaryNumber = "";
                                string secondaryNumber = "";
                                // "Epcode" makes cNum the primary number and cNo the secondary
                                // one; any other value swaps them.
                                if (oddNumberType == "Epcode")
                                {
                                    primaryNumber = entry["cNum"].Value<string>();
                                    secondaryNumber = entry["cNo"].Value<string>();
                                }
                                else
                                {
                                    primaryNumber = entry["cNo"].Value<string>();
                                    secondaryNumber = entry["cNum"].Value<string>();
                                }

                                // amount sums DeclarePrice once per product, while weight
                                // multiplies by quantity. For example, products (price 5, qty 2,
                                // weight 0.1) and (price 3, qty 1, weight 0.2) give amount 8 and
                                // weight 0.4.
                                double amount = 0;
                                double weight = 0;
                                foreach (var item in order.ContainProducts)
                                {
                                    amount += item.DeclarePrice;
                                    weight += item.DeclareWeight * item.DeclareQuantity;
                                }
                                // Without a primary number, a result is still recorded with the
                                // channel name, amount and weight but null numbers, and the order
                                // is still marked submitted.
                                if (!string.IsNullOrWhiteSpace(primaryNumber))
                                {
                                    order.Source.NewLogistics = new LogisticsResult2(primaryNumber, order.EMSKIND.Name, amount, weight, secondaryNumber, order.EMSKIND.Name);
                                }
                                else
                                {
                                    order.Source.NewLogistics = new LogisticsResult2(null, order.EMSKIND.Name, amount, weight, null, order.EMSKIND.Name);
                                }
                                order.IsSubmitted = true;
                            }
                            else
                            {
                                order.ErrorMessage = entry["cMess"].Value<string>();
                                return false;
                            }
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // Only an exception whose message contains this connection-closed text is
                    // retried, and only while i is below 3. Every other exception ends the attempt
                    // with the connection message.
                    if (ex.Message.Contains("基础连接已经关闭") && i < 3)
                    {
                        i++;
                        continue;
                    }
                    order.ErrorMessage = string.Concat(string.Format("服务器链接异常，请稍后再试或者联系{0}客户！", Helper.LogisticsName));
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the DoGetNo request asking for a tracking number on channel cEmsKind, with the
        /// same Id, timestamp and MD5 header as the other requests; iType is fixed at 1.
        /// </summary>
        private string GetNoRequestDatas(string[] datas, long timestamp, string cEmsKind)
        {
            var json = new StringBuilder();
            var md5 = Helper.GenMD5(datas[0] + timestamp.ToString() + datas[1], Encoding.UTF8);
            json.Append("{\"RequestName\":\"DoGetNo\",");
            json.Append("\"icID\":" + datas[0] + ",");
            json.Append("\"TimeStamp\":" + timestamp.ToString() + ",");
            json.Append("\"MD5\":\"" + md5 + "\",");
            json.Append("\"cEmsKind\":\"" + JsonText(cEmsKind) + "\",");
            json.Append("\"iType\":1}");
            return json.ToString();
        }

        /// <summary>
        /// Builds the PreInputSet body for one record. cNum carries the tracking number from
        /// SubmitOrder, and the goods list and totals come from order.ContainProducts.
        /// </summary>
        private string GetRequestData(Order order, long timestamp, string[] datas, string cNo)
        {
            var json = new StringBuilder();
            var md5 = Helper.GenMD5(datas[0] + timestamp.ToString() + datas[1], Encoding.UTF8);
            json.Append("{\"RequestName\":\"PreInputSet\",");
            json.Append("\"icID\":" + datas[0] + ",");
            json.Append("\"TimeStamp\":" + timestamp.ToString() + ",");
            json.Append("\"MD5\":\"" + md5 + "\",");
            json.Append("\"RecList\":[{");
            json.Append("\"iID\":0,");
            // nItemType, nLanguage and nPayWay are inserted unquoted, so their Name values must
            // already be valid JSON numbers.
            json.Append("\"nItemType\":" + order.ItemType.Name + ",");
            json.Append("\"nLanguage\":" + order.NLanguage.Name + ",");
            json.Append("\"cEmsKind\":\"" + JsonText(order.EMSKIND.Name) + "\",");
            // The Chinese country name is shortened by a fixed text replacement before being sent
            // as cDes; the English name goes separately into cRCountry.
            json.Append("\"cDes\":\"" + JsonText(order.Rcountry.NameCN.Replace("俄罗斯联邦", "俄罗斯")) + "\",");
            json.Append("\"nPayWay\":" + order.NpayWay.Name + ",");
            json.Append("\"cNum\":\"" + JsonText(cNo) + "\",");
            json.Append("\"cCNo\":\"" + JsonText(order.CCNo) + "\",");
            json.Append("\"cRNo\":\"" + JsonText(order.NUM) + "\",");
            json.Append("\"cRIDCard\":\"" + JsonText(order.TaxNo) + "\",");
            json.Append("\"cReceiver\":\"" + JsonText(order.Receiver) + "\",");
            json.Append("\"cRUnit\":\"\",");
            // Double quotes in the street are replaced with spaces before JsonText escapes the
            // rest.
            json.Append("\"cRAddr\":\"" + JsonText(GetStreet(order).Replace('"', ' ')) + "\",");
            json.Append("\"cRCity\":\"" + JsonText(order.RCity) + "\",");
            json.Append("\"cRPostcode\":\"" + JsonText(order.RPostCode) + "\",");
            json.Append("\"cRProvince\":\"" + JsonText(order.RProvince) + "\",");
            json.Append("\"cRCountry\":\"" + JsonText(order.Rcountry.NameEN) + "\",");
            json.Append("\"cRPhone\":\"" + JsonText(order.RPhone) + "\",");
            json.Append("\"cREMail\":\"" + JsonText(order.REmail) + "\",");
            json.Append("\"cRSms\":\"\",");
            json.Append("\"GoodsList\":[");
            double totalWeight = 0;
            var skuInfos = new List<string>();
            foreach (var item in order.ContainProducts)
            {
                totalWeight += item.DeclareWeight * item.DeclareQuantity;
                json.Append("{\"cxGoods\":\"" + JsonText(item.DeclareNameCn) + "\",");
                json.Append("\"cxGoodsA\":\"" + JsonText(item.DeclareNameEn) + "\",");
                json.Append("\"cxGCodeB\":\"" + JsonText(item.SkuCode) + "\",");
                // The product URL is sent only when Helper.IsUpload is set; otherwise the field is
                // an empty string.
                json.Append("\"cxGoodsUrl\":\"" + JsonText(Helper.IsUpload ? item.ProductUrl : string.Empty) + "\",");
                json.Append("\"ixQuantity\":" + item.DeclareQuantity.ToString() + ",");
                // When an HS code exists, fxPrice is followed by a comma and cxGCodeA. Otherwise
                // fxPrice is the object's last property, so no trailing comma is written.
                if (!string.IsNullOrWhiteSpace(item.HsCode))
                {
                    json.Append("\"fxPrice\":" + item.DeclarePrice.ToString() + ","); 
                    json.Append("\"cxGCodeA\":\"" + JsonText(item.HsCode) + "\"");
                }
                else
                {
                    json.Append("\"fxPrice\":" + item.DeclarePrice.ToString());
                }
                skuInfos.Add(string.Format("{0}:{1}", item.SkuCode, item.DeclareQuantity));
                json.Append("},");
            }
            // With at least one product, this drops the comma after the last goods object so the
            // array closes as valid JSON.
            json.Remove(json.Length - 1, 1);
            json.Append("],");
            // "0.###" keeps at most three decimals and drops trailing zeros, e.g. 0.4 prints as
            // 0.4 and 1.23456 as 1.235.
            json.Append("\"fWeight\":" + totalWeight.ToString("0.###") + ",");
            if (order.FIValue != null)
            {
                json.Append("\"fIValue\":" + order.FIValue.Value.ToString("0.###") + ",");
            }
            // cTransNote lists SKU and quantity pairs inside braces, e.g. products A1 x2 and B7 x1
            // give {A1:2,B7:1}.
            json.Append("\"cTransNote\":\"" + JsonText("{" + string.Join(",", skuInfos) + "}") + "\",");
            json.Append("\"cMemo\":\"" + JsonText(order.Memo) + "\",");
            json.Append("\"cBy1\":\"全球交易助手\"");
            json.Append("}]}");
            return json.ToString();
        }

        /// <summary>
        /// Joins Street1 and Street2 with a comma and skips any that are null or whitespace; e.g.
        /// "1 Main St" and an empty Street2 give "1 Main St".
        /// </summary>
        private string GetStreet(Order order)
        {
            return string.Join(",", new[]{order.Street1, order.Street2}.Where(str=>!string.IsNullOrWhiteSpace(str)));
        }

        /// <summary>
        /// JsonConvert.ToString returns a quoted JSON string literal, and stripping the first and
        /// last characters leaves only the escaped content. For example, a"b comes back as a\"b.
        /// Null is treated as an empty string, so callers can pass optional fields directly.
        /// </summary>
        private static string JsonText(string value)
        {
            string quoted = JsonConvert.ToString(value ?? string.Empty);
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// 获取物流下单使用的面单列表
        /// </summary>
        public Dictionary<string, string> GetPrintTypes(string appUrl)
        {
            // Fetches label templates with a plain GET to appUrl, with no signature, and maps each
            // template's iID to its cName. Dictionary.Add throws if two templates share an iID.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            string result = null;
            WebRequest myWebRequest2 = WebRequest.Create(appUrl);
            WebResponse myWebResponse2 = myWebRequest2.GetResponse();
            Stream ReceiveStream2 = myWebResponse2.GetResponseStream();
            Encoding encode2 = System.Text.Encoding.GetEncoding("utf-8");
            using (StreamReader readStream = new StreamReader(ReceiveStream2, encode2))
            {
                result = readStream.ReadToEnd();
            }

            JObject json = JObject.Parse(result);
            if (json["ReturnValue"].Value<string>() == "1")
            {
                foreach (var template in json["RecList"].Value<JArray>())
                {
                    JObject job = (JObject)template;
                    dic.Add(job["iID"].Value<string>(), job["cName"].Value<string>());
                }
            }
            else
            {
                // Any ReturnValue other than "1" throws with the whole response text as the
                // message.
                throw new Exception(result);
            }
            return dic;
        }       


        /// <summary>
        /// Unlike PrintEUB, this reads the account from Helper.GetClientAccount instead of taking
        /// it as a parameter. A PDF reply is offered to the user to save and then opened; any other
        /// reply is read as a JSON error and thrown.
        /// </summary>
        public void Print(List<string> trackLists, string printValue,string appUrl)
        {
            string[] datas = Helper.GetClientAccount();
            long timestamp = Helper.ToTimestamp();
            string datagram = GetPrintJosnStr(timestamp, datas, trackLists, printValue);
            using (var client = new WebClient())
            {
                client.Headers.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
                byte[] responseBytes = client.UploadData(appUrl, "POST", Encoding.UTF8.GetBytes(datagram));
                // Only this exact Content-Type string counts as a label. Any other type, including
                // a PDF type written differently, goes to the error branch.
                if (client.ResponseHeaders.GetValues("Content-Type")[0] == "application/pdf;charset=utf-8")
                {
                    var saveFile = new Microsoft.Win32.SaveFileDialog();
                    saveFile.DefaultExt = "*.pdf";
                    saveFile.Filter = "txt files(*.pdf)|*.pdf";
                    saveFile.RestoreDirectory = true;
                    // The default file name is the current time formatted as digits, e.g.
                    // 20240105083015 style; cancelling the dialog discards the label without
                    // error.
                    saveFile.FileName = DateTime.Now.ToString("yyyyMMddhhmmss");
                    if (saveFile.ShowDialog() == true)
                    {
                        using (FileStream fs = new FileStream(saveFile.FileName, FileMode.Create, FileAccess.Write))
                        {
                            fs.Write(responseBytes, 0, responseBytes.Length);
                        }
                        Helper.Open(saveFile.FileName);
                    }
                }
                else
                {
                    string responseMsg = Encoding.UTF8.GetString(responseBytes);
                    if (string.IsNullOrWhiteSpace(responseMsg))
                    {
                        throw new Exception("打印失败，请联系客户或者货代");
                    }
                    JObject result = JObject.Parse(responseMsg);
                    // The exception text combines the server's error code and message as
                    // "code:message".
                    throw new Exception(result["ReturnValue"].Value<string>() + ":" + result["cMess"].Value<string>());
                }
            }
        }

        /// <summary>
        /// Builds the sGetLabel request for the listed tracking numbers, with iTable and iNoType
        /// fixed at 1. Both Print and PrintEUB use this body.
        /// </summary>
        private string GetPrintJosnStr(long timestamp, string[] datas, List< string> trackLists,string printValue)
        {
            var md5 = Helper.GenMD5(datas[0] + timestamp.ToString() + datas[1], Encoding.UTF8);
            var json = new StringBuilder();
            json.Append("{\"RequestName\":\"sGetLabel\",");
            json.Append("\"icID\":" + datas[0] + ",");
            json.Append("\"TimeStamp\":" + timestamp.ToString() + ",");
            json.Append("\"MD5\":\"" + md5 + "\",");
            json.Append("\"iTable\":1,");
            json.Append("\"iNoType\":1,");
            var encodedModelName = HttpUtility.UrlEncodeUnicode(printValue).Replace("%", "\\");
            json.Append("\"cModelName\":\""+ encodedModelName + "\",");
            json.Append("\"aNo\":[");
            foreach (string cNo in trackLists)
            {
                json.Append("\"" + JsonText(cNo) + "\",");
            }
            // With at least one tracking number, this removes the comma after the last entry
            // before the array is closed.
            json.Remove(json.Length - 1, 1);
            json.Append("]}");
            return json.ToString();
        }

        /// <summary>
        /// Sends a RecList query filtered by cqNum and returns a result holding only the cNo of the
        /// first record. A non-positive ReturnValue throws with the text from
        /// Helper.GetErrorMessage.
        /// </summary>
        public LogisticsResult2 QueryLogisticsInfo(string trackNumber, string appUrl, string[] data)
        {
            using (var client = new WebClient())
            {
                var timestamp = Helper.ToTimestamp();
                var jsonStr = GetQueryJosnStr(timestamp, data, trackNumber);
                string result = null;
                try
                {
                    result = Encoding.UTF8.GetString(client.UploadData(appUrl, Encoding.UTF8.GetBytes(jsonStr)));
                }
                catch
                {
                    throw new NotFoundServiceException();
                }
                var resultObj = JObject.Parse(result);
                int flat = resultObj["ReturnValue"].Value<int>();
                if (flat > 0)
                {
                    return new LogisticsResult2(resultObj["RecList"][0]["cNo"].Value<string>());
                }
                else
                {
                    throw new Exception(Helper.GetErrorMessage(flat.ToString()));
                }
            }
        }

        private string GetQueryJosnStr(long timestamp, string[] datas, string orderId)
        {
            var md5 = Helper.GenMD5(datas[0] + timestamp.ToString() + datas[1], Encoding.UTF8);
            var json = new StringBuilder();
            json.Append("{\"RequestName\":\"RecList\",");
            json.Append("\"icID\":" + datas[0] + ",");
            json.Append("\"TimeStamp\":" + timestamp.ToString() + ",");
            json.Append("\"MD5\":\"" + md5 + "\",");
            // Requests the first page with up to 100 records; the caller reads only the first
            // record.
            json.Append("\"iPage\":1,");
            json.Append("\"iPagePer\":100,");
            json.Append("\"cqNum\":\"" + JsonText(orderId) + "\"}");
            return json.ToString();
        }

        /// <summary>
        /// Sends the same EmsKindList request as GetLogisticsWays but returns only the oName
        /// values. It returns null instead of an empty array when no channel has a cName.
        /// </summary>
        public string[] GetLogisticsWaysForEUB(string apiUri,string[] datas)
        {
            using (var client = new WebClient())
            {
                var timestamp = Helper.ToTimestamp();
                var jsonStr = GetLogisticsWayJosnStr(timestamp, datas);
                string result = null;
                try
                {
                    result = Encoding.UTF8.GetString(client.UploadData(apiUri, Encoding.UTF8.GetBytes(jsonStr)));
                }
                catch
                {
                    throw new NotFoundServiceException();
                }
                if (result != null)
                {
                    var resultObj = JObject.Parse(result);
                    if (resultObj["ReturnValue"].Value<int>() > 0)
                    {
                        JArray ways = resultObj["List"].Value<JArray>();
                        var mytypes = new List<string>();
                        foreach (var way in ways)
                        {
                            if (way["cName"].Value<string>() != null)
                            {
                                string oName = way["oName"].Value<string>();
                                mytypes.Add(oName);
                            }
                        }
                        if (mytypes != null && mytypes.Count > 0)
                        {
                            return mytypes.ToArray();
                        }
                        return null;
                    }
                    else
                    {
                        throw new UnlicensedException("用户Id或授权密钥不正确!");
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Sends a single EPostUpload request built from the flat OrderEUB fields. On a positive
        /// ReturnValue, the returned cNo becomes the primary number and order.TrackingNumber the
        /// secondary one.
        /// </summary>
        public bool SubmitOrderEUB(OrderEUB order, string url, string[] datas)
        {
            long timestamp = Helper.ToTimestamp();
            string uri = GetEUBRequestData(order, timestamp, datas);
            string result = null;
            try
            {
                using (var client = new WebClient())
                {
                    result = Encoding.UTF8.GetString(client.UploadData(url, Encoding.UTF8.GetBytes(uri)));
                    JObject resultObj = JObject.Parse(result);
                    int val = resultObj["ReturnValue"].Value<int>();
                    if (val > 0)
                    {
                        var json = JObject.Parse(result);
                        var cNo = json["cNo"].Value<string>();
                        if (!string.IsNullOrWhiteSpace(cNo))
                        {
                            order.Source.NewLogistics = new LogisticsResult2(cNo, order.EMSKIND, order.FPrice, order.FWeight, order.TrackingNumber, order.EMSKIND);
                        }
                        else
                        {
                            order.Source.NewLogistics = new LogisticsResult2(null, order.EMSKIND, order.FPrice, order.FWeight, null, order.EMSKIND);
                        }
                        order.IsSubmitted = true;
                        return true;
                    }
                    else
                    {
                        // The server's cMess is preferred; only when it is blank is the numeric
                        // code turned into text by Helper.GetErrorMessage.
                        string description = resultObj["cMess"].Value<string>();
                        if (string.IsNullOrWhiteSpace(description))
                        {
                            order.ErrorMessage = Helper.GetErrorMessage(val.ToString());
                        }
                        else
                        {
                            order.ErrorMessage = description;
                        }
                    }
                }
            }
            catch
            {
                // If a reply was received but could not be parsed or read, its raw text becomes
                // the error; otherwise the failure happened during the request and the connection
                // message is used.
                if (!string.IsNullOrWhiteSpace(result))
                    order.ErrorMessage = result;
                else
                    order.ErrorMessage = string.Concat(string.Format("服务器链接异常，请稍后再试或者联系{0}客户！", Helper.LogisticsName));
            }
            return false;
        }

        /// <summary>
        /// Builds the EPostUpload body for one parcel. Weight, quantity and price are written
        /// unquoted as numbers, and cOrigin is fixed to CN.
        /// </summary>
        private string GetEUBRequestData(OrderEUB order, long timestamp, string[] datas)
        {
            var json = new StringBuilder();
            var md5 = Helper.GenMD5(datas[0] + timestamp.ToString() + datas[1], Encoding.UTF8);
            json.Append("{\"RequestName\":\"EPostUpload\",");
            json.Append("\"icID\":" + datas[0] + ",");
            json.Append("\"TimeStamp\":" + timestamp.ToString() + ",");
            json.Append("\"MD5\":\"" + md5 + "\",");
            json.Append("\"cNum\":\"" + JsonText(order.NUM) + "\",");
            json.Append("\"cEmsKind\":\"" + JsonText(order.EMSKIND) + "\",");
            json.Append("\"cDes\":\"" + JsonText(order.Rcountry.NameCN) + "\",");
            json.Append("\"fWeight\":" + order.FWeight.ToString() + ",");
            json.Append("\"cReceiver\":\"" + JsonText(order.Receiver) + "\",");
            json.Append("\"cRAddr\":\"" + JsonText(order.Street1.Replace('"', ' ')) + "\",");
            json.Append("\"cRCity\":\"" + JsonText(order.RCity) + "\",");
            json.Append("\"cRProvince\":\"" + JsonText(order.RProvince) + "\",");
            json.Append("\"cRCountry\":\"" + JsonText(order.Rcountry.NameEN) + "\",");
            json.Append("\"cRPostcode\":\"" + JsonText(order.RPostCode) + "\",");
            json.Append("\"cRPhone\":\"" + JsonText(order.RPhone) + "\",");
            json.Append("\"cRSms\":\"" + JsonText(order.RSMS) + "\",");
            json.Append("\"cGoods\":\"" + JsonText(order.CGoods) + "\",");
            json.Append("\"cGoodsA\":\"" + JsonText(order.CGoodsA) + "\",");
            json.Append("\"iQuantity\":" + order.IQuantity.ToString() + ",");
            json.Append("\"cOrigin\":\"CN\",");
            json.Append("\"fPrice\":" + order.FPrice.ToString() + "}");
            return json.ToString();
        }

        /// <summary>
        /// Posts the same sGetLabel body as Print, but here a ReturnValue of "1" means cMess holds
        /// a URI to open rather than PDF bytes. Any other code throws with cMess.
        /// </summary>
        public void PrintEUB(string url,List< string> trackNumbers, string printValue, string[] datas)
        {
            long timestamp = Helper.ToTimestamp();
            string datagram = GetPrintJosnStr(timestamp, datas, trackNumbers, printValue);
            using (var client = new WebClient())
            {
                client.Headers.Add("Content-Type", "application/x-www-form-urlencoded;charset=utf-8");
                var json = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(url, "POST", Encoding.UTF8.GetBytes(datagram))));
                if (json["ReturnValue"].Value<string>() == "1")
                {
                    JSON.GTA.ControlLibrary.ProcessHelper.OpenUri(json["cMess"].Value<string>());
                }
                else
                {
                    throw new Exception(json["cMess"].Value<string>());
                }
            }
        }
    }
}
