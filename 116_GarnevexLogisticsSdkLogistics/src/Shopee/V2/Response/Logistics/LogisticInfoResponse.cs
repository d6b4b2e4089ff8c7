/*
 * Data shapes for logistics replies. LogisticResponse lists LogisticsItem channels, each with an
 * id, a name, enabled, COD and preferred flags, a fee type, size options, and weight, dimension
 * and volume limits. LogisticInfoResponse groups info_needed, dropoff and pickup, where dropoff
 * lists branches by id and address parts.
 */
using System;
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response.Logistics
{
    #region 辅助类
    public class BranchList
    {
        /// <summary>
        /// An int, like the branch_id that a ShipOrderRequest dropoff sends.
        /// </summary>
        public int branch_id { get; set; }

        public string region { get; set; }

        public string state { get; set; }

        public string city { get; set; }

        public string address { get; set; }

        public string zipcode { get; set; }

        public string district { get; set; }

        public string town { get; set; }
    }

    public class DropOff
    {
        public List<BranchList> branch_list { get; set; }
    }
    #endregion

    /// <summary>
    /// Response B.1.1.3.3
    /// </summary>
    public class LogisticInfoResponse
    {
        public Info_needed info_needed { get; set; }

        public DropOff dropoff { get; set; }

        public Pickup pickup { get; set; }
    }

    #region B.1.1.3.1
    /// <summary>
    /// B.1.1.3.1
    /// </summary>
    public class LogisticsItem
    {
        #region 公用参数
        /// <summary>
        /// Int32, the same width as logistics_channel_id in a shipping document info reply.
        /// </summary>
        public Int32 logistics_channel_id { get; set; }

        public string logistics_channel_name { get; set; }

        public Boolean cod_enabled { get; set; }


        public Boolean enabled { get; set; }

        public string fee_type { get; set; }

        public List<SizeList> size_list { get; set; }

        #region size_list参数
        /// <summary>
        /// These limits belong to the channel itself, not to each SizeList entry, though they are
        /// grouped under the size_list region label.
        /// </summary>
        public Weight_limit weight_limit { get; set; }

        public Item_max_dimension item_max_dimension { get; set; }

        public Volume_limit volume_limit { get; set; }
        #endregion

        public Boolean preferred { get; set; }

        public string logistics_description { get; set; }

        #endregion

        #region 辅助参数

        /// <summary>
        /// 是否是顺丰
        /// </summary>
        public String force_enabled { get; set; }

        /// <summary>
        /// 顺丰map的key
        /// </summary>
        public Int32 mask_channel_id { get; set; }
        #endregion
    }
    #endregion
    public class SizeList
    {
        /// <summary>
        /// size_id is a long while the channel id is an Int32.
        /// </summary>
        public long size_id { get; set; }

        public string name { get; set; }

        public float default_price { get; set; }
    }

    public class Weight_limit
    {
        public double item_max_weight { get; set; }

        public double item_min_weight { get; set; }
    }

    public class Item_max_dimension
    {
        /// <summary>
        /// The three dimensions carry no unit of their own; unit gives it as text.
        /// </summary>
        public float height { get; set; }

        public float width { get; set; }

        public float length { get; set; }

        public string unit { get; set; }
    }

    public class Volume_limit
    {
        public float item_max_volume { get; set; }

        public float item_min_volume { get; set; }
    }

    #region B.1.1.3.2
    /// <summary>
    /// B.1.1.3.2
    /// </summary>
    public class LogisticResponse
    {
        public List<LogisticsItem> logistics_channel_list { get; set; }
    }
    #endregion
}
