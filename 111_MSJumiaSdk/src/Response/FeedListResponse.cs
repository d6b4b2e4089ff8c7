/*
 * Deserialization target for a feed list: an array of feeds with status, dates and record counts,
 * all kept as strings.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace MS.Jumia.Sdk.Response
{

    public class FeedListResponse
    {
        public FeedList[] Feed { get; set; }

        public class FeedList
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
            /// Typed as object, so Newtonsoft leaves whatever JSON arrives here as a raw token.
            /// </summary>
            public object FailureReports { get; set; }
        }
    }
}
