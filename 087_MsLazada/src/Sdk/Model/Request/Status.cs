/*
 * Lists order and package states, each with a Description attribute holding a Chinese label or,
 * for repacked, packed and ready_to_ship_pending, the member name itself. Several states share a
 * label: canceled and cancelled both read as cancelled, and every member from failed through
 * damaged_by_3pl reads as failed, so a Description cannot be mapped back to one member. Unlike the
 * reverse-order enums, no StringEnumConverter is attached to this enum, so Json.NET writes it as a
 * number unless a converter is set on the property or serializer.
 */
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 状态枚举
    /// </summary>
    public enum Status
    {
        [Description("未付款")]
        unpaid,
        [Description("待处理")]
        pending,
        [Description("repacked")]
        repacked,
        [Description("packed")]
        packed,
        [Description("已取消")]
        canceled,
        [Description("已取消")]
        cancelled,
        [Description("准备发货")]
        ready_to_ship,
        [Description("ready_to_ship_pending")]
        ready_to_ship_pending,
        [Description("已交付")]
        delivered,
        [Description("已退回")]
        returned,
        [Description("已发货")]
        shipped,
        [Description("已失败")]
        failed,

        [Description("已失败")]
        INFO_ST_DOMESTIC_DELIVERY_FAILED,
        [Description("已失败")]
        INFO_ST_DOMESTIC_PACKAGE_RETURNED,

        [Description("已失败")]
        INFO_ST_DOMESTIC_BACK_TO_SHIPPER,
        [Description("已失败")]
        INFO_ST_DOMESTIC_RETURN_WITH_LAST_MILE_3PL,
        [Description("已失败")]
        INFO_ST_DOMESTIC_RETURN_AT_TRANSIT_HUB,
        [Description("已失败")]
        INFO_ST_DOMESTIC_SHIPPER_RECEIVED,
        [Description("已失败")]
        ON_THE_WAY_BACK_TO_SHIPPER,
        [Description("已失败")]
        INFO_ST_DOMESTIC_PACKAGE_RETURNED_FAILED,
        [Description("已失败")]
        LOST_BY_3PL,
        [Description("已失败")]
        shipped_back_success,
        [Description("已失败")]
        shipped_back_failed,
        [Description("已失败")]
        shipped_back,
        [Description("已失败")]
        failed_delivery,
        [Description("已失败")]
        package_scrapped,
        [Description("已失败")]
        DAMAGE_BY_3PL,
        [Description("已失败")]
        damaged_by_3pl,

        [Description("已确认")]
        confirmed
    }
}
