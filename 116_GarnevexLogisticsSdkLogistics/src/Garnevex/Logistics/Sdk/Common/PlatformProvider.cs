/*
 * Builds Miravia logistics clients for a shop. The provider made from the constructor token is
 * asked for the shop's Miravia record, which is checked for an account and an access token and
 * then mapped onto the Miravia SDK's account object. Each call fetches the record again, since
 * this class keeps nothing between calls.
 */
using System;
using MS.Miravia.SDK.Impl;
using MS.Miravia.SDK.Interface;
using Garnevex.Logistics.Sdk.Authorize;

namespace Garnevex.Logistics.Sdk.Common
{
    public class PlatformProvider
    {
        private readonly IAuthorizeProvider _authorizeProvider;

        public PlatformProvider(string token)
        {
            _authorizeProvider = new AuthorizeProvider(token);
        }

        /// <summary>
        /// 生成Miravia物流执行SDK
        /// </summary>
        /// <param name="shopAccount"></param>
        /// <returns></returns>
        public IMiraviaLogistics CreateMiraviaLogistics(string shopAccount)
        {
            var authorizeInfo = this.GetAuthorizeInfo(shopAccount, PlatformTypeEnum.Miravia);

            // ShopAccount must parse as a 64-bit integer, so "12345" becomes 12345, while a
            // non-numeric account makes Convert.ToInt64 throw. Extend1 becomes the channel.
            var account = new MS.Miravia.SDK.Dtos.MiraviaAccountInfo
            {
                AccessToken = authorizeInfo.AccessToken,
                Channel = authorizeInfo.Extend1,
                ChannelSellerId = Convert.ToInt64(authorizeInfo.ShopAccount),
            };
            return new MiraviaLogistics(account);
        }


        #region 私有方法

        private Authorize.Model.AuthorizeInfo GetAuthorizeInfo(string shopAccount, PlatformTypeEnum platformType)
        {
            var account = _authorizeProvider.GetAuthorizeInfo(shopAccount, platformType);

            // These checks repeat on top of the provider's own. A blank ShopAccount or AccessToken
            // throws before any client is built.
            if (account == null)
                throw new ArgumentNullException("authorizeInfo");
            if (string.IsNullOrWhiteSpace(account.ShopAccount))
                throw new ArgumentNullException("ShopAccount");
            if (string.IsNullOrWhiteSpace(account.AccessToken))
                throw new ArgumentNullException("AccessToken");

            return account;
        }

        #endregion
    }
}
