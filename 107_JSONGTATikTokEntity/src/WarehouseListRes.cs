using Newtonsoft.Json;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// Response body of the warehouse list call. Each entry's JSON keys are mapped by JsonProperty,
    /// so renaming a C# property leaves the wire name unchanged.
    /// </summary>
    public class WarehouseListRes
    {
        /// <summary>
        /// Stays null when the response has no "warehouse_list" key, so callers must check for null
        /// as well as for an empty array.
        /// </summary>
        [JsonProperty("warehouse_list")]
        public WarehouseInfoList[] WarehouseList { get; set; }
    }

    /// <summary>
    /// warehouse信息列表
    /// </summary>
    public class WarehouseInfoList
    {
        /// <summary>
        /// 仓库ID
        /// </summary>
        [JsonProperty("warehouse_id")]
        public string WarehouseId { get; set; }
        /// <summary>
        /// 仓库名称
        /// </summary>
        [JsonProperty("warehouse_name")]
        public string WarehouseName { get; set; }
        /// <summary>
        /// 仓库是否有效
        /// <para>是否有效枚举：</para>
        ///  1：有效<br/>
        ///  2：无效<br/>
        ///  3：限制<br/>
        /// </summary>
        [JsonProperty("warehouse_effect_status")]
        public WarehouseEffectStatusEnum WarehouseEffectStatus { get; set; }
        /// <summary>
        /// 仓库类型 <br/>
        ///  '1': 销售仓库   <br/> 
        ///  '2': 退货仓库    <br/> 
        ///  '3': 本地退货仓库 <br/> 
        /// </summary>
        [JsonProperty("warehouse_type")]
        public WarehouseTypeEnum WarehouseType { get; set; }
        /// <summary>
        /// 仓库子类型 <br/>
        ///   '1': 国内仓库 <br/>
        ///   '2': CB海外仓 <br/>
        ///   '3': CB直运仓 <br/>
        /// </summary>
        [JsonProperty("warehouse_sub_type")]
        public WarehouseSubTypeEnum WarehouseSubType { get; set; }
        /// <summary>
        /// 仓库地址 
        /// </summary>
        [JsonProperty("warehouse_address")]
        public WarehouseAddress WarehouseAddress { get; set; }
        /// <summary>
        /// 是否默认仓库
        /// </summary>
        [JsonProperty("is_default")]
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// Address block of one warehouse. Every field is a plain string, so a key the response leaves
    /// out deserializes to null rather than an empty string. State is only expected for the MX
    /// region.
    /// </summary>
    public class WarehouseAddress
    {
        /// <summary>
        /// 国家或地区
        /// </summary>
        [JsonProperty("region")]
        public string Region { get; set; }
        /// <summary>
        /// 省 (只在区域为MX时填写）
        /// </summary>
        [JsonProperty("state")]
        public string State { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }
        /// <summary>
        /// 区域
        /// </summary>
        [JsonProperty("district")]
        public string District { get; set; }
        /// <summary>
        /// 镇
        /// </summary>
        [JsonProperty("town")]
        public string Town { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("contact_person")]
        public string ContactPerson { get; set; }
        /// <summary>
        /// 仓库名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 邮政编码
        /// </summary>
        [JsonProperty("zipcode")]
        public string ZipCode { get; set; }
        /// <summary>
        /// 完整地址
        /// </summary>
        [JsonProperty("full_address")]
        public string FullAddress { get; set; }
        /// <summary>
        /// 地区代码
        /// </summary>
        [JsonProperty("region_code")]
        public string RegionCode { get; set; }
    }
}
