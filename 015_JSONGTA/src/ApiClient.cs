using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.Exceptions;
using JSON.GTA.Utilities;
using Newtonsoft.Json;

namespace JSON.GTA
{
    /// <summary>
    /// Client of the vendor's account server at WebUtility.GetApiUri(): each call posts its
    /// arguments as JSON to &lt;apiUri&gt;api/&lt;client&gt;/&lt;method&gt; and reads the JSON reply.
    /// </summary>
    public static partial class ApiClient
    {
        public static MemberClient GetMemberClient() { return new MemberClient(); }

        public static MsMemberClient GetMsMemberClient() { return new MsMemberClient(); }

        public static InventoryClient GetInventoryClient() { return new InventoryClient(); }

        public static AuthorizationClient GetAuthorizationClient() { return new AuthorizationClient(); }

        public static GTAErrorHelpClient GetGTAErrorHelpClient() { return new GTAErrorHelpClient(); }

        /// <summary>
        /// Posts data and returns the reply read as T; an HTTP error status throws WebException.
        /// </summary>
        internal static T Post<T>(string client, string method, object data)
        {
            var url = Utilities.WebUtility.GetApiUri() + "api/" + client + "/" + method;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json;charset=UTF-8";
            var payload = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            request.ContentLength = payload.Length;
            using (var stream = request.GetRequestStream())
                stream.Write(payload, 0, payload.Length);
            using (var response = request.GetResponse())
                return JsonConvert.DeserializeObject<T>(response.GetResponseString());
        }

        public class MemberClient
        {
            /// <summary>
            /// Signs the account in: the member with its purchased shops, or null when the server refuses the account or password.
            /// </summary>
            public MemberInfo Login(string account, string password)
            {
                return Post<MemberInfo>("Member", "Login", new { Account = account, Password = password });
            }

            public bool UploadFunctionRecords(API.Contract.FunctionRecord[] records)
            {
                return Post<bool>("Member", "UploadFunctionRecords", new { MemberId = AppContext.AccountId, Records = records });
            }
        }

        public class MsMemberClient
        {
            public HWMemberInfo SelectHwShopInfo(int memberId)
            {
                return Post<HWMemberInfo>("MsMember", "SelectHwShopInfo", new { MemberId = memberId });
            }
        }

        public class InventoryClient
        {
            public List<ExchangeRate> GetExchangeRate()
            {
                return Post<List<ExchangeRate>>("Inventory", "GetExchangeRate", null);
            }
        }

        public class AuthorizationClient
        {
            /// <summary>
            /// The authorisation code the shop's OAuth page left under this identification, or
            /// null while there is none yet.
            /// </summary>
            public string GetCode(long identification)
            {
                return Post<string>("Authorization", "GetCode", new { Identification = identification });
            }
        }

        public partial class GTAErrorHelpClient
        {
            public List<ErrorHelp> GetPlatformErrorHelp(string methodName, string errorCode)
            {
                return Post<List<ErrorHelp>>("GTAErrorHelp", "GetPlatformErrorHelp", new { MethodName = methodName, ErrorCode = errorCode });
            }

            public ErrorHelp GetErrorHelp(int code)
            {
                return Post<ErrorHelp>("GTAErrorHelp", "GetErrorHelp", new { Code = code });
            }
        }
    }
}
