using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace JSON.GTA
{
    /// <summary>
    /// The vendor's task service (timed publishing, the boost queue) on the account server (apiUri):
    /// routes api/Offline/..., answers {"IsSuccess":..,"Data":..,"ErrorCode":..,"ErrorMessage":..}.
    /// </summary>
    public static class OfflineApiHelper
    {
        /// <summary>
        /// The address of a picture the program put in the object storage: {0} the bucket's number, {1} its key.
        /// </summary>
        public const string OssImageUrl = "https://oss.vendor.example/{0}/{1}";

        public const string ShopeeSaveUrl = "api/Offline/ShopeeSave";
        public const string GetShopeeGroupCountUrl = "api/Offline/GetShopeeGroupCount";
        public const string GetShopeeListUrl = "api/Offline/GetShopeeList";
        public const string ShopeeRetryUrl = "api/Offline/ShopeeRetry";
        public const string ShopeeRetryByTimerUrl = "api/Offline/ShopeeRetryByTimer";
        public const string ShopeeCancelUrl = "api/Offline/ShopeeCancel";
        public const string ShopeeUpdateScheduledTime = "api/Offline/ShopeeUpdateScheduledTime";
        public const string AddProduct = "api/Boost/AddProduct";
        public const string GetList = "api/Boost/GetList";
        public const string UpdateSort = "api/Boost/UpdateSort";
        public const string DeleteProduct = "api/Boost/DeleteProduct";
        public const string QueryIsAdd = "api/Boost/QueryIsAdd";
        public const string SaveTask = "api/Boost/SaveTask";

        /// <summary>
        /// Posts the body as JSON to the route; the answer's text, or null when the server cannot be reached or answers an error status.
        /// </summary>
        public static string Post(string url, string body)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(Utilities.WebUtility.GetApiUri() + url);
                request.Method = "POST";
                request.ContentType = "application/json;charset=UTF-8";
                var payload = Encoding.UTF8.GetBytes(body ?? string.Empty);
                request.ContentLength = payload.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(payload, 0, payload.Length);
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            catch (WebException)
            {
                return null;
            }
        }

        /// <summary>
        /// True when the answer is a JSON object whose IsSuccess is true.
        /// </summary>
        public static bool CheckIsSuccess(string message, out JObject result)
        {
            result = null;
            if (string.IsNullOrWhiteSpace(message))
                return false;
            try
            {
                result = JObject.Parse(message);
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                return false;
            }
            return result.Value<bool?>("IsSuccess") == true;
        }
    }
}
