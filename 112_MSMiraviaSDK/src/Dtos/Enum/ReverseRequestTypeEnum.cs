/*
 * Kinds of reverse request. No string converter is set, so Json.NET writes them as 0 or 1.
 */
using System;
using System.ComponentModel;

namespace MS.Miravia.SDK.Dtos.Enum
{
    public enum ReverseRequestTypeEnum
    {
        /// <summary>
        /// 退货
        /// </summary>
        [Description("退货")]
        RETURN = 0,

        /// <summary>
        /// 仅退款
        /// </summary>
        [Description("仅退款")]
        ONLY_REFUND = 1
    }
}
