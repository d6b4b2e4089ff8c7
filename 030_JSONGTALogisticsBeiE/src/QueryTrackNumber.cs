using System.Collections;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.BeiE
{
    /// <summary>
    /// Asks the carrier system for the tracking number of a created order, signed in the way its other
    /// calls are (Verify with the customer code and check code).
    /// </summary>
    public class QueryTrackNumber
    {
        /// <summary>
        /// Returns true with "trackNumber,corpBillid" in value, or false with the carrier's reason in value.
        /// orderId is the stored PostAccountId ("corpBillid,1,channel"): its first part is sent.
        /// </summary>
        public static bool GetTrackNumber(string orderId, out string value, LogisticsCompany company, string[] account)
        {
            var datas = new
            {
                Verify = new { LoginName = account[0], Password = account[1] },
                CorpBillidDatas = new ArrayList { new { CorpBillid = orderId.Split(',')[0] } }
            };
            try
            {
                using (var client = new WebClient())
                {
                    client.Headers.Add("Content-Type", "application/xml");
                    var response = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(string.Format(Common.GetSubmitUri(company), "searchOrderTracknumber"), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(datas)))));
                    foreach (var item in response["returnDatas"].Value<JArray>())
                    {
                        if (response["statusCode"].Value<string>() == "success" && item.Value<string>("statusCode") == "success")
                        {
                            value = item.Value<string>("trackNumber") + "," + item.Value<string>("corpBillid");
                            return true;
                        }
                        value = item.Value<string>("message");
                        return false;
                    }
                    value = "获取失败";
                    return false;
                }
            }
            catch (WebException ex)
            {
                value = ex.Message;
                return false;
            }
        }
    }
}
