/*
 * Declares an empty ProductImageResponse and the generic ResponseBase<T> envelope. SuccessResponse
 * holds a Head and a Body of type T, and ErrorResponse comes from ErrorBase.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Jumia.Sdk.Response
{

    public class ProductImageResponse
    {
    }

    public class ResponseBase<T> : ErrorBase
    {
        public Successresponse SuccessResponse { get; set; }

        public class Successresponse
        {
            /// <summary>
            /// This Head is ResponseBase's own type, not ErrorBase's error Head.
            /// </summary>
            public Head Head { get; set; }
            public T Body { get; set; }
        }

        public class Head
        {
            public string RequestId { get; set; }
            public string RequestAction { get; set; }
            public string ResponseType { get; set; }
            public DateTime Timestamp { get; set; }
            public int TotalCount { get; set; }
        }
    }
}
