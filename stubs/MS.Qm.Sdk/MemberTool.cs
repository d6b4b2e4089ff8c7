// Stand-in for the vendor's member service client: it hands out and checks the marketplace
// authorisation of an account. That service is the vendor's sign-in server and is not rebuilt,
// so every call answers "not authorised" and the callers take their own failure path.
namespace MS.Qm.SDK
{
    public class MemberTool
    {
        public MemberTool(string token, bool useCache = false)
        {
        }

        public AuthrizeInfo GetAliAuthrize(long memberId)
        {
            return new AuthrizeInfo { Message = MemberResult<AliAuthrizeInfo>.Unavailable };
        }

        public EnterpriseShopInfo QueryAliAuthrizeStatus(long memberId, string code)
        {
            return new EnterpriseShopInfo { Message = MemberResult<AliAuthrizeInfo>.Unavailable };
        }
    }

    public class MemberResult<T>
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }

        internal const string Unavailable = "member service unavailable";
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
