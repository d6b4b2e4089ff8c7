/*
 * Filters reverse orders for a paged query by forward and reverse status lists, time ranges of
 * reverse and forward orders, order ids, dispute flag and tracking number. The reverse status list
 * is typed by ReverseStatusEnum, while the other status list is plain strings. The time, id and
 * dispute filters are Nullable, so an unset filter stays null. Paging uses page_no and page_size,
 * and the seller id and channel say whose orders are searched.
 */
using System;
using MS.Miravia.SDK.Dtos.Enum;

namespace MS.Miravia.SDK.Dtos.Request.ReverseOrder
{
    public class MiraviaReverseOrderQueryRequest
    {
        /// <summary>
        /// 订单状态（枚举值：https://miraviasellercenter.docs.apiary.io/#introduction/mappingforstatus ）
        /// </summary>
        public string[] ofc_status_list { get; set; }

        /// <summary>
        /// 反向单生成的时间范围查询起始时间戳（不填则认为是不限条件）
        /// </summary>
        public Nullable<long> reverse_order_line_time_range_start_time_stamp { get; set; }
        /// <summary>
        /// 反向单生成的时间范围查询结束时间戳（不填则认为是不限条件）
        /// </summary>
        public Nullable<long> reverse_order_line_time_range_end_time_stamp { get; set; }

        /// <summary>
        /// 正向单生成的时间范围查询起始时间戳（不填则认为是不限条件）
        /// </summary>
        public Nullable<long> trade_order_time_range_start_time_stamp { get; set; }
        /// <summary>
        /// 正向单生成的时间范围查询结束时间戳（不填则认为是不限条件）
        /// </summary>
        public Nullable<long> trade_order_time_range_end_time_stamp { get; set; }

        /// <summary>
        /// 反向单号，不填则不限
        /// </summary>
        public Nullable<long> reverse_order_id { get; set; }

        /// <summary>
        /// 正向单单号，不填则不限
        /// </summary>
        public Nullable<long> trade_order_id { get; set; }

        /// <summary>
        /// 是否存在纠纷(True 存在， False 不存在，不填则不限)
        /// </summary>
        public Nullable<bool> dispute_in_progress { get; set; }

        /// <summary>
        /// 物流单号(如果需要使用该字段查询，请确认在触发反向单的地方已经要求客户填写对应的物流单号，用户在选择反向单食要按要求正确填写对应的物流单号)
        /// </summary>
        public string tracking_number { get; set; }

        /// <summary>
        /// 反向单状态（枚举值：https://miraviasellercenter.docs.apiary.io/#introduction/mappingforstatus ）
        /// </summary>
        public ReverseStatusEnum[] reverse_status_list { get; set; }

        /// <summary>
        /// page_size and page_no are plain numbers that default to zero when left unset, unlike the
        /// nullable filters above.
        /// </summary>
        public int page_size { get; set; }

        /// <summary>
        /// 渠道编码
        /// </summary>
        public string channel { get; set; }

        /// <summary>
        /// 渠道卖家id
        /// </summary>
        public long channel_seller_id { get; set; }

        public long page_no { get; set; }
    }
}
