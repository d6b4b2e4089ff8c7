/*
 * Waybill reply in two shapes: batch_result gives bare waybill strings, while result pairs each
 * waybill with its fm_tn. Both carry a total count and an error list whose entries name the
 * failing fm_tn with a code and a description.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.FirstMileTracking
{
    public class GetFMTrackingNoWaybillResponse:BaseResponseDto
    {
        public BatchResult batch_result { get; set; }
        public Result result { get; set; }

        public class BatchResult
        {
            /// <summary>
            /// 面单列表
            /// </summary>
            public List<string> waybills { get; set; }

            public uint total_count { get; set; }
            public List<Error> errors { get; set; }
        }

        public class Error
        {
            public string error_code { get; set; }
            public string error_description { get; set; }
            public string fm_tn { get; set; }
        }

        public class Result
        {
            /// <summary>
            /// 面单列表
            /// </summary>
            public List<Waybill> waybills { get; set; }

            public uint total_count { get; set; }
            public List<Error> errors { get; set; }
        }

        /// <summary>
        /// Pairs an fm_tn with its waybill, so results can be matched without relying on list
        /// order.
        /// </summary>
        public class Waybill
        {
            public string fm_tn { get; set; }
            public string waybill { get; set; }
        }
    }
}
