/*
 * Defines the error envelope that many response models inherit: code, request id, error type,
 * message and an array of per-field details.
 */
using Newtonsoft.Json;
using System;

namespace Ms.Lazada.Model.Response
{
    /// <summary>
    /// 返回模型
    /// </summary>
    public class ErrorBase
    {
        public string code { get; set; }

        public string request_id { get; set; }

        public string type { get; set; }

        /// <summary>
        /// Json.NET reads and writes message through MessageTranslateConverter.
        /// </summary>
        [JsonConverter(typeof(Sdk.Converter.MessageTranslateConverter))]
        public string message { get; set; }
        public Detail[] detail { set; get; }
    }

    public class Detail
    {
        public string code { get; set; }

        public string message { get; set; }

        public string field { get; set; }

        /// <summary>
        /// Both sellerSku and seller_sku are declared, and each is filled only when the JSON uses
        /// that exact name.
        /// </summary>
        public string sellerSku { get; set; }

        public string seller_sku { get; set; }
        
    }
}
