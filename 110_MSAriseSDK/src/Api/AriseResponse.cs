/*
 * Holds the outcome of one API call as ApiUtils fills it: code, message, request id, reply type,
 * and the body deserialized as T.
 */
using System;

namespace MS.Arise.SDK.Api
{
    public class AriseResponse<T>
    {
        public string Type
        {
            get;
            set;
        }
        /// <summary>
        /// 返回Code
        /// </summary>
        public string Code
        {
            get;
            set;
        }
        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message
        {
            get;
            set;
        }
        /// <summary>
        /// 唯一请求Id
        /// </summary>
        public string RequestId
        {
            get;
            set;
        }
        /// <summary>
        /// 返回数据
        /// </summary>
        public T Body { get; set; }
        /// <summary>
        /// 是否返回code是0,如果不是则为true
        /// </summary>
        public bool IsError()
        {
            // A null Code counts as success, and the match is exact, so "00" or " 0" reports an
            // error.
            return Code != null && !Code.Equals("0");
        }
    }
}
