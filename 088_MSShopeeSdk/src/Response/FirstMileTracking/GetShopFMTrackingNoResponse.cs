/*
 * One page of a shop's first-mile tracking numbers, each with its status and an optional declare
 * date.
 */
using MS.Shopee.Sdk.Enum;
using System;
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.FirstMileTracking
{
    public class GetShopFMTrackingNoResponse : BaseResponseDto
    {
        /// <summary>
        /// When true, further pages exist beyond this one, to be fetched with a larger
        /// pagination_offset in GetShopFMTrackingNoRequest.
        /// </summary>
        public bool has_more { get; set; }

        public List<FMTrackingNo> fm_tn_list { get; set; }

        public class FMTrackingNo
        {

            /// <summary>
            /// 申报日期
            /// </summary>
            public DateTime? declare_date { get; set; }

            /// <summary>
            /// 该fm_tn单号的状态
            /// </summary>
            public FMStatusEnum status { get; set; }
            /// <summary>
            /// 返回获取到的fm_tn单号信息
            /// </summary>
            public string fm_tn { get; set; }
        }
    }
}
