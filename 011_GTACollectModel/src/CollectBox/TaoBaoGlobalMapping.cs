/*
 * Turns a stored Taobao global member into its response shape, marking it expired once Expiresin
 * has passed by local time and formatting that time as text.
 */
namespace GTA.Collect.Model.CollectBox
{
    using System;

    public static class TaoBaoGlobalMapping
    {
        public static TaoBaoGlobalMemberRes Mapping(this TaoBaoGlobalMember model)
        {
            AuthType authType = AuthType.Authorized;
            if (DateTime.Now > model.Expiresin)
            {
                authType = AuthType.AuthorizationExpired;
            }
            // RefreshExpiresIn is not copied and stays null in the response; AccessToken is left
            // out as well.
            return new TaoBaoGlobalMemberRes
            {
                ExpiresIn = model.Expiresin.ToString("yyyy-MM-dd HH:mm:ss"),
                AccountId = model.AccountId,
                Account = model.Account,
                ShortCode = model.ShortCode,
                AccountPlatform = model.AccountPlatform,
                RefreshToken = model.RefreshToken,
                AuthType = authType.ToString(),
                SellerId = model.SellerId,
            };

        }
    }
}
