using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        /// <summary>
        /// The logged-in account.
        /// </summary>
        public static MemberInfo GetMemberInfo() { return AppContext.OnlineAccount; }

        /// <summary>
        /// The account server's store of the member's shop tokens.
        /// </summary>
        public static GtaLoginClient GtaLoginClient(MemberInfo member) { return new GtaLoginClient(member); }
    }

    public class GtaLoginClient
    {
        private readonly MemberInfo _member;

        public GtaLoginClient(MemberInfo member)
        {
            _member = member;
        }

        /// <summary>
        /// The tokens the server holds for one of the member's shops; null when it holds none.
        /// </summary>
        public GtaShopToken GetShopById(long shopId)
        {
            return ApiClient.Post<GtaShopToken>("GtaLogin", "GetShopById", new { MemberId = _member?.Id, ShopId = shopId });
        }

        /// <summary>
        /// Stores renewed tokens; false when the server refuses them.
        /// </summary>
        public bool UpdateToken(GtaUpdateTokenReq request)
        {
            return ApiClient.Post<bool>("GtaLogin", "UpdateToken", new { MemberId = _member?.Id, request.ShopId, request.AccessToken, request.RefreshToken, request.UpdateType });
        }
    }
}
