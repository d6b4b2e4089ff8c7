using System.Collections.Generic;

namespace MS.Shopee.Sdk
{
    /// <summary>
    /// 获取店铺信息
    /// </summary>
    public class GetShopInfoResponse : Model.ErrorBase
    {
        /// <summary>
        /// 店铺ID
        /// </summary>
        public long ShopId { get; set; }
        /// <summary>
        /// 店铺名称
        /// </summary>
        public string ShopName { get; set; }
        /// <summary>
        /// 国家
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// 店铺描述
        /// </summary>
        public string ShopDescription { get; set; }
        /// <summary>
        /// 店铺主页视频
        /// </summary>
        public List<string> Videos { get; set; }
        /// <summary>
        /// 店铺图片
        ///例子：“_300X300”
        /// </summary>
        public List<string> Images { get; set; }
        /// <summary>
        /// 是否启用单品餐饮
        ///0=启用
        ///1=禁用
        /// </summary>
        public int DisableMakeOffer { get; set; }
        /// <summary>
        /// 启用填写房号
        /// False=禁用
        /// True=启用
        /// </summary>
        public bool EnableDisplayUnitno { get; set; }
        /// <summary>
        /// 店铺最大上限产品数量
        /// </summary>
        public int ItemLimit { get; set; }
        /// <summary>
        /// 店铺状态 NORMAL = 正常
        /// VACATION_MODE =假日模式
        /// USER_BANNED =用户禁用
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 代表分期付款的状态
        /// 0 = 启用
        /// 1 = 未启用
        /// </summary>
        public int InstallmentStatus { get; set; }
        /// <summary>
        /// 代表大东的店铺
        /// </summary>
        public List<SipShop> SipAShops { get; set; }
        /// <summary>
        /// 代表跨境卖家店铺
        /// 跨境卖家店铺将不支持船运
        /// </summary>
        public bool IsCb { get; set; }
        /// <summary>
        /// 表示店铺预购不准备发货天数
        /// 预购商品不可设置低于展示的上门时间
        /// </summary>
        public int NonPreOrderDts { get; set; }
        /// <summary>
        /// 授权时间
        /// Unix时间（秒）
        /// </summary>
        public long AuthTime { get; set; }
        /// <summary>
        /// 过期时间:指SHOP授权过期时间
        /// Unix时间（秒）
        /// </summary>
        public long ExpireTime { get; set; }
    }

    /// <summary>
    /// One linked shop, identified by its own shop id and its country.
    /// </summary>
    public class SipShop
    {
        /// <summary>
        /// Id of the linked shop. This is not the id of the shop that made the request.
        /// </summary>
        public long AShopId { get; set; }
        /// <summary>
        /// 标识跨境商店
        /// </summary>
        public string Country { get; set; }
    }
}
