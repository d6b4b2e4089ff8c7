using System;
using JSON.GTA.API.Contract;

namespace JSON.GTA.LoginCore
{
    /// <summary>
    /// Contract for one marketplace's OAuth-style login: open the authorize page, exchange the
    /// returned code for an account, then refresh tokens later.
    /// </summary>
    public interface ILogin
    {
        /// <summary>
        /// 提供者名称
        /// </summary>
        string ProviderName { get; }

        /// <summary>
        /// 图标
        /// </summary>
        Uri Icon { get; }

        /// <summary>
        /// ApiKey
        /// </summary>
        string AppKey { get; }

        /// <summary>
        /// ApiSecret
        /// </summary>
        string AppSecret { get; }

        /// <summary>
        /// 声明回调地址
        /// </summary>
        string CallBackUrl { get; }

        /// <summary>
        /// 声明打开授权uri的地址
        /// </summary>
        void OpenAuthorizeUri();

        /// <summary>
        /// 使用原始code授权并获得授权返回银行的实体对象
        /// </summary>
        /// <param name="authorizeCode">授权code</param>
        /// <param name="sourceLoginId">用户来源登录名（可选）</param>
        /// <returns>授权账户信息对象</returns>
        ThirdPartyAccount Authorize(string authorizeCode, string sourceLoginId = null);

        /// <summary>
        /// 使用令牌刷新请求令牌
        /// </summary>
        /// <param name="refreshToken">刷新令牌</param>
        /// <returns>正常获取是返回请求令牌</returns>
        string RefreshAccessToken(string refreshToken);
    }
}
