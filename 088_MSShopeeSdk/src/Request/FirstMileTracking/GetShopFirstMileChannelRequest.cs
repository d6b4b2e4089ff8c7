/*
 * Query for a shop's first-mile logistics channels in one country.
 */
using MS.Shopee.Sdk.Enum;

namespace MS.Shopee.Sdk.Request.FirstMileTracking
{
    public class GetShopFirstMileChannelRequest
    {
        /// <summary>
        /// 国家
        /// </summary>
        public CountryEnum area { get; set; }
    }
}
