using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;
using System;



namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 标头数据
    /// </summary>
    public class RequestHeadData
    {
        /// <summary>
        /// 接收文件类型
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public string UserAgent { get; set; }

        /// <summary>
        /// 压缩方式
        /// </summary>
        public string AcceptEncoding { get; set; }

        /// <summary>
        /// 授权时客户端使用
        /// </summary>
        public string SoapAction { get; set; }

        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 邮戳
        /// </summary>
        public string AuthenTicate { get; set; }

        /// <summary>
        /// token
        /// </summary>
        public string ToKen { get; set; }

        /// <summary>
        /// 接收
        /// </summary>
        public string Accept { get; set; }

        /// <summary>
        /// 域名
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// 转到
        /// </summary>
        public string Referer { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        public string AcceptLanguage { get; set; }

        /// <summary>
        /// Raw Authorization header value; BearerAuthorization is a separate field.
        /// </summary>
        public string AuThoriZation { get; set; }

        /// <summary>
        /// 用户站点
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// 认证令牌
        /// </summary>
        public string BearerAuthorization { get; set; }
    }
}
