// Stand-in for the Lazop (Lazada Open Platform) gateway SDK: this piece came with the Lazada part.
namespace Lazop.Api
{
    /// <summary>
    /// 客户端接口，请求通过此接口发起
    /// </summary>
    public interface ILazopClient
    {

        /// <summary>
        /// 执行请求，返回响应对象
        /// </summary>
        /// <param name="request">指定类型的请求对象</param>
        /// <returns>如果有异常，可以通过返回对象 LazopResponse 的属性获取</returns>
        LazopResponse Execute(LazopRequest request);

        /// <summary>
        /// 执行请求，返回响应对象
        /// </summary>
        /// <param name="request">指定类型的请求对象</param>
        /// <param name="accessToken">Session信息或者是AccessToken token</param>
        /// <returns>如果有异常，可以通过返回对象 LazopResponse 的属性获取</returns>
        LazopResponse Execute(LazopRequest request, string accessToken);

        /// <summary>
        /// 执行请求，返回响应对象
        /// </summary>
        /// <param name="request">指定类型的请求对象</param>
        /// <param name="accessToken">Session信息或者是AccessToken token</param>
        /// <param name="timestamp">发起此次调用的时间</param>
        /// <returns>如果有异常，可以通过返回对象 LazopResponse 的属性获取</returns>
        LazopResponse Execute(LazopRequest request, string accessToken, System.DateTime timestamp);
    }
}
