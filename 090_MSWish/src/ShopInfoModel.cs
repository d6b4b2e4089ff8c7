/*
 * Plain data holder for a shop's authorization result: tokens, name, merchant id, authorization
 * code, a success flag, the returned state value and an optional expiry time that is null when
 * unset; it has no logic.
 */
using System;


namespace MS.Wish
{
    public class ShopInfoModel
    {
        //
        // 摘要:
        //     店铺 Token
        public string ShopToken { get; set; }
        //
        // 摘要:
        //     店铺名称
        public string ShopName { get; set; }

        public string RefreshToken { get; set; }

        //
        // 摘要:
        //     授权代码
        public string Code { get; set; }
        //
        // 摘要:
        //     MerchantId
        public string ShopMerchantId { get; set; }
        //
        // 摘要:
        //     是否执行成功
        public bool Success { get; set; }


        //
        // 摘要:
        //     授权成功后，state参数原样返回
        public string AuthStateCode { get; set; }

        public DateTime? ExpiredTime { get; set; }
    }
}
