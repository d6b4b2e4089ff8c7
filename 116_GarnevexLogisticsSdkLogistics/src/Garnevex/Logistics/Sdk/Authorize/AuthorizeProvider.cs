/*
 * Fetches a shop's authorization record from the member service. The platform type and shop
 * account are posted as the body, with headers built from the constructor token and the shop
 * account. Callers get the record or an exception, never null.
 */
using System;
using Garnevex.Logistics.Sdk.Authorize.Model;
using Garnevex.Logistics.Sdk.Common;

namespace Garnevex.Logistics.Sdk.Authorize
{
    public class AuthorizeProvider : IAuthorizeProvider
    {
        private readonly string _token;

        public AuthorizeProvider(string token)
        {
            this._token = token;
        }
        public AuthorizeInfo GetAuthorizeInfo(string shopAccount, PlatformTypeEnum platformType)
        {
            var search = new
            {
                PlatForm = platformType,
                ShopAccount = shopAccount,
            };
            var accountResult = SearchAuthrzeInfo(search, shopAccount);
            // A null response or null Data both throw, carrying the response's ErrorMessage when
            // there is one.
            if (accountResult == null || accountResult.Data == null)
                throw new ArgumentNullException("accountResult.Data", accountResult?.ErrorMessage ?? "获取授权信息出错");
            return accountResult.Data;
        }

        private ResponseResult<AuthorizeInfo> SearchAuthrzeInfo(object search, string shopAccount)
        {
            var url = PlatformUtils.GetMemberHost() + "/Member/SearchAuthrzeInfo";
            var heads = PlatformUtils.CreateHttpHead(_token, shopAccount);
            return PlatformUtils.Post<AuthorizeInfo>(url, search, heads);
        }
    }
}
