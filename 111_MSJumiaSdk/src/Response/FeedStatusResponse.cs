/*
 * Deserialization target for one feed's status, dates and record counts, with all counts kept as
 * strings.
 */
using Newtonsoft.Json.Linq;
using System;

namespace MS.Jumia.Sdk.Response
{
    public class FeedStatusResponse
    {
        public Feeddetail FeedDetail { get; set; }

        public class Feeddetail
        {
            public string Feed { get; set; }

            public string Status { get; set; }

            public string Action { get; set; }

            public string CreationDate { get; set; }

            public string UpdatedDate { get; set; }

            public string Source { get; set; }

            public string TotalRecords { get; set; }

            public string ProcessedRecords { get; set; }

            public string FailedRecords { get; set; }
            
            /// <summary>
            /// Kept as a raw JObject, so no typed parsing happens during deserialization;
            /// JObject.ToObject&lt;Feederrors&gt;() converts it when its layout matches the classes
            /// below.
            /// </summary>
            public JObject FeedErrors { get; set; }
        }

        public class Feederrors
        {
            public Error[] Error { get; set; }
        }

        public class Error
        {
            public string Code { get; set; }

            public string Message { get; set; }

            public string SellerSku { get; set; }
        }
    }
}
