/*
 * Holds one account's name, access token and refresh token together with two flags, and displays
 * itself by its account name.
 */
using System;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// 令牌类
    /// </summary>
    public class Type
    {
        /// <summary>
        /// The constructor sets four of the five properties; IsRefresh is left false until
        /// something assigns it.
        /// </summary>
        public Type(string accessToken,string refreshToken,string accountName,bool isOpen) {
            this.AccountName = accountName;
            this.AccessToken = accessToken;
            this.RefreshToken = refreshToken;
            this.IsOpen = isOpen;
        }
        /// <summary>
        /// 账户
        /// </summary>
        public string AccountName
        {
            get; set;
        }
        /// <summary>
        /// 是否可更新
        /// </summary>
        public bool IsRefresh
        {
            get; set;
        }
        /// <summary>
        /// 令牌
        /// </summary>
        public string AccessToken
        {
            get; set;
        }
        /// <summary>
        /// 更新令牌
        /// </summary>
        public string RefreshToken
        {
            get; set;
        }
        public bool IsOpen
        {
            get; set;
        }
        public override string ToString()
        {
            // Overriding ToString makes lists and other text formatting show the account name
            // instead of the type name; a null AccountName yields null here.
            return this.AccountName;
        }
    }
}
