using System;

namespace Ms.Lazada.Sdk.Model.Request
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    /// <summary>
    /// 封袋提交
    /// </summary>
    public class LazadaBigbagCommitReq
    {
        /// <summary>
        /// 客户端类型
        /// </summary>
        [JsonProperty("client")]
        public string Client { get; set; }
        /// <summary>
        /// 收款信息
        /// </summary>
        [JsonProperty("collectionInfo")]
        public CollectionInfo CollectionInfo { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }
        /// <summary>
        /// 取件信息
        /// </summary>
        [JsonProperty("pickupInfo")]
        public PickUpInfo PickupInfo { get; set; }
        /// <summary>
        /// 区域设置信息
        /// </summary>
        [JsonProperty("locale")]
        public string Locale { get; set; }
        /// <summary>
        /// 重量单位
        /// </summary>
        [JsonProperty("weightUnit")]
        public string WeightUnit { get; set; }
        /// <summary>
        /// 取件方式
        /// </summary>
        [JsonProperty("type")]
        public PickUpTypeEnum Type { get; set; }
        /// <summary>
        /// 卖家的销售单号
        /// </summary>
        [JsonProperty("sellerTrackingNumber")]
        public string SellerTrackingNumber { get; set; }

        /// <summary>
        /// Where returned bags go. It has the same address, name and contact fields as PickupInfo,
        /// plus FmReverseOption. Weight below is a string holding the total for all bags and is
        /// read with WeightUnit.
        /// </summary>
        [JsonProperty("returnInfo")]
        public ReturnInfo ReturnInfo { get; set; }

        /// <summary>
        /// 员工
        /// </summary>
        [JsonProperty("userInfo")]
        public BigBagUserInfo UserInfo { get; set; }
        /// <summary>
        /// 封袋码
        /// </summary>
        [JsonProperty("orderCodeList")]
        public string[] OrderCodeList { get; set; }
        /// <summary>
        /// 所有袋子的总重量
        /// </summary>
        [JsonProperty("weight")]
        public string Weight { get; set; }
    }

    /// <summary>
    /// Identifies the operator by app user key. The bag commit, update, label, info and cancel
    /// requests and the seller-binding request all share it, so a change here reaches every one of
    /// them.
    /// </summary>
    public class BigBagUserInfo
    {
        /// <summary>
        /// 用户Key
        /// </summary>
        [JsonProperty("appUserKey")]
        public string AppUserKey { get; set; }
    }

    /// <summary>
    /// Return address and contacts for a bag commit. Address gives the location field by field,
    /// while AddressId points to an address by id. Phone is the landline and Mobile the cell
    /// number, each under its own key.
    /// </summary>
    public class ReturnInfo
    {
        /// <summary>
        /// 首公里离仓返回方式
        /// </summary>
        [JsonProperty("fmReverseOption")]
        public string FmReverseOption { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty("address")]
        public BigBagAddress Address { get; set; }
        /// <summary>
        /// 座机
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }
        /// <summary>
        /// 收件人名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// 地址ID
        /// </summary>
        [JsonProperty("addressId")]
        public string AddressId { get; set; }
    }


    /// <summary>
    /// Pickup contact and place. AddressId is the id obtained from GetAddress, and Address spells
    /// out a location field by field. CourierCompany names a specific courier for the pickup. Phone
    /// and Mobile are sent as separate keys.
    /// </summary>
    public class PickUpInfo
    {
        /// <summary>
        /// 指定快递公司取件
        /// </summary>
        [JsonProperty("courierCompany")]
        public string CourierCompany { get; set; }
        /// <summary>
        /// 取件人电话
        /// </summary>
        [JsonProperty("receiverPhone")]
        public string ReceiverPhone { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        [JsonProperty("address")]
        public BigBagAddress Address { get; set; }
        /// <summary>
        /// 座机
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }
        /// <summary>
        /// 收件人名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        [JsonProperty("mobile")]
        public string Mobile { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        [JsonProperty("email")]
        public string Email { get; set; }
        /// <summary>
        /// GetAddress 获取地址后对应的地址Id
        /// </summary>
        [JsonProperty("addressId")]
        public string AddressId { get; set; }
    }

    /// <summary>
    /// 地址
    /// </summary>
    public class BigBagAddress
    {
        /// <summary>
        /// 国家
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }
        /// <summary>
        /// 邮政编码
        /// </summary>
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// 省
        /// </summary>
        [JsonProperty("province")]
        public string Province { get; set; }
        /// <summary>
        /// 街道
        /// </summary>
        [JsonProperty("street")]
        public string Street { get; set; }
        /// <summary>
        /// 区
        /// </summary>
        [JsonProperty("district")]
        public string District { get; set; }
        /// <summary>
        /// 详细地址
        /// </summary>
        [JsonProperty("detailAddress")]
        public string DetailAddress { get; set; }
    }

    /// <summary>
    /// Holds only the pickup code and is sent as {"pickUpCode": ...} under collectionInfo.
    /// </summary>
    public class CollectionInfo
    {
        /// <summary>
        /// 提取码
        /// </summary>
        [JsonProperty("pickUpCode")]
        public string PickUpCode { get; set; }
    }

}
