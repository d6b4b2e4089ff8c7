/*
 * Turns a stored Alibaba member into its response shape, marking it expired once its refresh token
 * timeout has passed.
 */
using System;

namespace GTA.Collect.Model.CollectBox
{
    public static class AlibabaMapping
    {
        public static AlibabaMemberRes Mapping(this AlibabaMember model)
        {
            AuthType authType = AuthType.Authorized;
            // Compares against local time, so a timeout exactly equal to now still counts as
            // authorized.
            if (DateTime.Now > model.RefreshTokenTimeout)
            {
                authType = AuthType.AuthorizationExpired;
            }

            // ExpiresIn receives the formatted refresh token timeout, not the member's ExpiresIn
            // number, and AccessToken is not copied.
            return new AlibabaMemberRes
            {
               MemberId = model.MemberId,
               AliId = model.AliId,
               Name = model.Name,
               ExpiresIn = model.RefreshTokenTimeout.ToString("yyyy-MM-dd HH:mm:ss"),
               RefreshTtoken = model.RefreshTtoken,
               AuthType = authType.ToString()
            };
        }
    }
}
