/*
 * Pairs a WebResponse with the IAsyncResult of the call that produced it. One object can then be
 * handed back as an IAsyncResult while also carrying the response.
 */
using System;
using System.Net;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 异步获取HttpWebResponse完成回调结果类。
    /// </summary>
    public class AsyncResponseCallbackResult:IAsyncResult
    {
        /// <summary>
        /// 回调返回结果。
        /// </summary>
        public WebResponse Response;

        /// <summary>
        /// 初始化异步获取HttpWebResponse完成回调结果类。
        /// </summary>
        /// <param name="response">WebRequest响应结果。</param>
        /// <param name="result">IAsyncResult异步结果对象。</param>
        public AsyncResponseCallbackResult(WebResponse response, IAsyncResult result)
        {
            Response = response;
            InnerResult = result;
        }

        /// <summary>
        /// IAsyncResult异步结果对象。
        /// </summary>
        public IAsyncResult InnerResult { get; private set; }


        /// <summary>
        /// Each IAsyncResult member forwards to InnerResult, so InnerResult must be non-null before
        /// any of them is read.
        /// </summary>
        public object AsyncState
        {
            get { return InnerResult.AsyncState; }
        }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return InnerResult.AsyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return InnerResult.CompletedSynchronously; }
        }

        public bool IsCompleted
        {
            get { return InnerResult.IsCompleted; }
        }
    }
}
