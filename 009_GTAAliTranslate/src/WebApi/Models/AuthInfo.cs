using System;

namespace GTA.AliTranslate.WebApi.Models
{
    /// <summary>
    /// 授权信息
    /// </summary>
    public class AuthInfo
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 上级ID
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// token过期时间
        /// </summary>
        public DateTime? ExpiryDateTime { get; set; }
    }
}
