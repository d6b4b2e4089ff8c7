/*
 * Asks the logistics service for one order's tracking number using a JSON POST. The service method
 * is named in the submit URI and the credentials come from strs[0] and strs[1]. It returns true
 * with "trackNumber,corpBillid" on success. Otherwise it returns false with a reason in value: the
 * per-order message, a generic failure text, a retry text or the WebException message.
 */
using System.Collections;
using System.Net;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JSON.GTA.Logistics.BelbeDex
{
    public class QueryTrackNumber
    {
        /// <summary>
        /// Only WebException is caught. A malformed reply or a missing statusCode throws out of the
        /// method.
        /// </summary>
        public static bool GetTrackNumber(string orderId, out string value, LogisticsCompany company, string[] strs)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    client.Headers["SOAPAction"] = "";
                    // The request lists a single order, so at most one entry in returnDatas is
                    // expected.
                    var datas = new { type = "1", authinfo = new { partnerid = strs[0], checkword = strs[1] }, logisticsOrderInfo = new ArrayList() { new { orderid = orderId } } };
                    string returnInfo = null;
                    returnInfo = client.UploadString(string.Format(Common.GetSubmitUri(company), "searchOrderTracknumber"), Newtonsoft.Json.JsonConvert.SerializeObject(datas));

                    if (returnInfo != null)
                    {
                        var jsonObject = JObject.Parse(returnInfo);
                        // returnDatas is read before statusCode is checked; a failure reply may
                        // leave it out.
                        var returnDatas = jsonObject["returnDatas"]?.Value<JArray>();
                        if (jsonObject["statusCode"].Value<string>() == "success")
                        {
                            // Only the first entry decides the result, because both branches
                            // return. An empty array falls through to the generic failure text.
                            foreach (var returnData in returnDatas)
                            {
                                if (returnData.Value<string>("statusCode") == "success")
                                {
                                    string corpBillid = returnData.Value<string>("corpBillid");
                                    string trackNumber = returnData.Value<string>("trackNumber");
                                    // A track number "T1" with bill id "B2" yields "T1,B2".
                                    value = trackNumber + "," + corpBillid;
                                    return true;
                                }
                                else
                                {
                                    value = returnData.Value<string>("message");
                                    return false;
                                }
                            }
                        }
                        value = "获取失败";
                        return false;
                    }
                    else
                    {
                        value = "请稍后重新获取";
                        return false;
                    }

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
