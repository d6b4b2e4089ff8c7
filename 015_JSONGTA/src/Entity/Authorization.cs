/*
 * Builds the authorization page URL for a shop type and remembers the generated identification, so
 * GetCode can later ask the authorization service for the code tied to it; OpenUrl must therefore
 * run before GetCode.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 授权
    /// </summary>
    public class Authorization
    {
        public static long Identification;
        /// <summary>
        /// 授权地址
        /// </summary>
        /// <param name="SelectedShopType"></param>
        /// <param name="StoreDomain"></param>
        /// <returns></returns>
        public static string OpenUrl(int SelectedShopType, string StoreDomain = null)
        {
            var url = JSON.GTA.Utilities.WebUtility.GetApiUri();
            // The identification is the account id followed by the milliseconds elapsed since the
            // fixed epoch in the code, joined as text and converted to a number. For example,
            // account 42 and 123456 ms give 42123456. The static field receives it, or 0 when the
            // conversion yields null.
            long? Identification = (string.Format("{0}{1}", AppContext.AccountId, (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0)).TotalMilliseconds)).ToInt64();
            Authorization.Identification = (Identification).ToInt64().GetValueOrDefault();
            // StoreDomain is appended only when it has non-whitespace content.
            if (string.IsNullOrWhiteSpace(StoreDomain))
            {
                return $@"{url}authorization/AuthorizationOpen.aspx?Identification={Identification}&ShopType={SelectedShopType}";
            }
            else
                return $@"{url}authorization/AuthorizationOpen.aspx?Identification={Identification}&ShopType={SelectedShopType}&StoreDomain={StoreDomain}";
        }

        public static string GetCode()
        {
            return ApiClient.GetAuthorizationClient().GetCode(Identification);
        }
    }
}
