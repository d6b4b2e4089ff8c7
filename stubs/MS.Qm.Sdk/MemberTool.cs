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

        public MemberResult<AliAuthrizeInfo> GetAliAuthrize(long memberId)
        {
            return MemberResult<AliAuthrizeInfo>.Refused();
        }

        public MemberResult<AliAuthrizeInfo> QueryAliAuthrizeStatus(long memberId, string code)
        {
            return MemberResult<AliAuthrizeInfo>.Refused();
        }
    }

    public class MemberResult<T>
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }

        internal static MemberResult<T> Refused()
        {
            return new MemberResult<T> { Status = false, Message = "member service unavailable" };
        }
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
