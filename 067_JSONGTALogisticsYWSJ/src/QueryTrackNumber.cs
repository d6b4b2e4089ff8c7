/*
 * Posts one order id, with the saved partner id and check word, to the submit address and reads
 * the JSON answer. It returns true with the tracking number and carrier bill id, or false with the
 * answer's message. Network failures also return false, with their own message.
 */
using System.Collections;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.YWSJ
{
    /// <summary>
    /// Asks the carrier for the tracking number of a submitted order, the way the other plug-ins of
    /// this order-interface family do.
    /// </summary>
    public class QueryTrackNumber
    {
        public static bool GetTrackNumber(string orderId, LogisticsCompany company, out string value)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The headers name XML and an empty SOAPAction, while the body sent is JSON
                    // text.
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    client.Headers["SOAPAction"] = "";
                    var datas = new { type = "1", authinfo = new { partnerid = Common.Current.AccountId, checkword = Common.Current.AccountPassword }, logisticsOrderInfo = new ArrayList() { new { orderid = orderId } } };
                    var jsonObject = JObject.Parse(client.UploadString(Common.GetSubmitUri(), JsonConvert.SerializeObject(datas)));
                    if (jsonObject.Value<string>("statusCode") == "success")
                    {
                        // Only the first entry is looked at.
                        foreach (var returnData in jsonObject["returnDatas"].Value<JArray>())
                        {
                            if (returnData.Value<string>("statusCode") == "success")
                            {
                                // Example: trackNumber AB1 and corpBillid 77 give "AB1,77".
                                value = returnData.Value<string>("trackNumber") + "," + returnData.Value<string>("corpBillid");
                                return true;
                            }
                            value = returnData.Value<string>("message");
                            return false;
                        }
                    }
                    // Reached on an overall failure or an empty returnDatas. When the answer has
                    // no message, the fixed failure text is used.
                    value = jsonObject.Value<string>("message") ?? "获取失败";
                    return false;
                }
            }
            catch (WebException ex)
            {
                // Only WebException is caught; an answer that is not JSON still throws from
                // JObject.Parse.
                value = ex.Message;
                return false;
            }
        }
    }
}
