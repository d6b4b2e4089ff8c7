/*
 * Holds the fm_tn numbers that the generation call returned.
 */
using System.Collections.Generic;

namespace MS.Shopee.Sdk.Response.FirstMileTracking
{
    public class GenerateFMTrackingNoResponse : BaseResponseDto
    {
        public List<string> fm_tn_list { get; set; }
    }
}
