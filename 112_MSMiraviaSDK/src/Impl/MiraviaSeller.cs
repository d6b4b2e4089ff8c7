/*
 * Queries the seller relations of the authorized account with a Get call that carries only the
 * access token; there is no request object and no seller-id or channel defaulting.
 */
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos;
using MS.Miravia.SDK.Dtos.Response;
using MS.Miravia.SDK.Interface;

namespace MS.Miravia.SDK.Impl
{
    public class MiraviaSeller : MiraviaServiceBase, IMiraviaSeller
    {
        public MiraviaSeller(MiraviaAccountInfo accountInfo) : base(accountInfo)
        {
        }

        public MiraviaResponse<MiraviaSellerRelationResult> Query()
        {
            var fac = new ApiUtils("global.seller.relation.query", _accountInfo.AccessToken);
            return fac.Get<MiraviaSellerRelationResult>();
        }
    }
}
