// Stand-in for the vendor's member service client: it hands out and checks the marketplace
// authorisation of an account. That service is the vendor's sign-in broker and is not rebuilt: each call
// goes to the account-server stand-in (stubs/AccountServer) at the program's account-server address, which
// brokers the platform's own authorisation.
using Newtonsoft.Json;
using System.Net;
using System.Text;

namespace MS.Qm.SDK
{
    public class MemberTool
    {
        public MemberTool(string token, bool useCache = false)
        {
        }

        /// <summary>A new authorisation code and the platform page where the seller agrees to it.</summary>
        public AuthrizeInfo GetAliAuthrize(long memberId)
        {
            return Post<AuthrizeInfo>("GetAliAuthrize", new { MemberId = memberId });
        }

        /// <summary>The seller account and tokens once the seller has agreed; not authorised before.</summary>
        public EnterpriseShopInfo QueryAliAuthrizeStatus(long memberId, string code)
        {
            return Post<EnterpriseShopInfo>("QueryAliAuthrizeStatus", new { MemberId = memberId, Code = code });
        }

        private static T Post<T>(string method, object data)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json;charset=UTF-8";
                return JsonConvert.DeserializeObject<T>(client.UploadString(JSON.GTA.Utilities.WebUtility.GetApiUri() + "api/MsMember/" + method, JsonConvert.SerializeObject(data)));
            }
        }
    }

    public class MemberResult<T>
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }

    public class AuthrizeInfo : MemberResult<AliAuthrizeInfo>
    {
    }

    public class EnterpriseShopInfo : MemberResult<AliAuthrizeInfo>
    {
    }

    public class AliAuthrizeInfo
    {
        public string AuthrizeCode { get; set; }

        public string AuthrizeUrl { get; set; }

        public bool Authrized { get; set; }

        public string AuthrizeAccount { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }
    }
}
