using System;
using System.Collections.Generic;
using JSON.GTA.ERP.Enum;
using Newtonsoft.Json;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单搜索
    /// </summary>
    public class OrderSearchBodyReq : PageQueryModel
    {
        /// <summary>
        /// Lists start empty, not null, so callers can Add to them without a null check; other list
        /// properties here still start null.
        /// </summary>
        public OrderSearchBodyReq()
        {
            this.SourceTypes = new List<SourceType>(); 
            this.OrderStatusList = new List<OrderStatusEnum>();
            this.Country = new List<string>();

        }

        #region 排序
        /// <summary>
        /// 排序
        /// </summary>
        public OrderSeachOrderBy OrderBy { get; set; }
        #endregion

        #region 快捷搜索
        /// <summary>
        /// 使用快捷搜索
        /// </summary>
        public int? QuickSearchId { get; set; }
        #endregion

        #region 订单号
        /// <summary>
        /// 前台订单号查询
        /// </summary>
        public string[] OnlineOrderNos { get; set; }

        /// <summary>
        /// 物流跟踪号
        /// </summary>
        public string[] LogisticsNos { get; set; }

        /// <summary>
        /// 更具关键字查询订单:OnlineOrderNo、 SkuCode  更具前台订单, SKU查询
        /// </summary>
        public string KeyWord { get; set; }
        /// <summary>
        /// 模糊查询的SKu
        /// </summary>
        public List<string> SkuCodes { get; set; } = new List<string>();
        #endregion

        #region 订单状态
        /// <summary>
        /// 订单状态
        /// </summary>
        public OrderStatusEnum? OrderStatus { get; set; }

        /// <summary>
        /// 订单状态集合
        /// </summary>
        public List<OrderStatusEnum> OrderStatusList { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatformType? PlatformTypes { get; set; }

        /// <summary>
        /// 合并和拆分状态
        /// </summary>
        public MergeSplitStatus? MergeSplitStatus { get; set; }

        /// <summary>
        /// 打印状态 true已打印 false未打印
        /// </summary>
        public bool? PrintStatus { get; set; }

        /// <summary>
        /// 配货单的打印状态 true已打印 false未打印
        /// </summary>
        public bool? PackingPrintStatus { get; set; }

        /// <summary>
        /// 订单明细商品状态
        /// </summary>
        public List<ProductStatus> ProductStatus { get; set; }

        /// <summary>
        /// 是否 出库包装单 和入库单分开算
        /// </summary>
        public bool IsByPackageType { get; set; }
        #endregion

        #region 物流
        /// <summary>
        /// 物流
        /// </summary>
        public int[] LogisticsChannel { get; set; }

        /// <summary>
        /// 是否 黑名单
        /// </summary>
        public bool? IsBlackList { get; set; }

        /// <summary>
        /// 有无物流
        /// </summary>
        public bool? HasLogisticsChannel { get; set; }

        /// <summary>
        /// 有无清关
        /// </summary>
        public bool? HasCustoms { get; set; }

        /// <summary>
        /// 有无异常消息（买家留言 = 系统提示信息）
        /// </summary>
        public bool? HasMessage { get; set; }

        /// <summary>
        /// 是否运输过期
        /// </summary>
        public bool? IsExpiried { get; set; }
        #endregion

        #region 店铺
        /// <summary>
        /// 店铺
        /// this.ShopIds.Add(-100)可以通过类似的方式查询门户下的所有店铺
        /// </summary>
        private List<int> _shopIds;
        /// <summary>
        /// Never returns null: the getter creates an empty list on first read, even after being set
        /// to null.
        /// </summary>
        public List<int> ShopIds
        {
            get
            {
                // Replaces a null set by the caller, so a read after ShopIds = null yields a fresh
                // empty list.
                _shopIds = _shopIds ?? new List<int>();
                return _shopIds;
            }

            // Null is accepted here and only turned into an empty list on the next read.
            set { _shopIds = value; }

        }

        /// <summary>
        /// 非店铺
        /// </summary>
        public List<int> NotShopIds { get; set; }
        #endregion

        #region 收货信息
        /// <summary>
        /// 国家
        /// </summary>
        public List<string> Country { get; set; }

        /// <summary>
        /// 订单金额 只有在主内等于范围查询
        /// </summary>
        public decimal? OrderAccount { get; set; }

        /// <summary>
        /// 订单金额范围 
        /// </summary>
        public decimal[] OrderAccountRange { get; set; }
        #endregion
        /// <summary>
        /// 订单Id集合
        /// </summary>
        public List<int> OrderIds { get; set; }

        /// <summary>
        /// 物流类型
        /// </summary>
        public List<string> LogisticsType { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public List<SourceType> SourceTypes { get; set; }

        /// <summary>
        /// 订单来源 灰度模式下使用
        /// </summary>
        [JsonProperty("CreatedFrom")]
        public SourceType? SourceType { get; set; }

        /// <summary>
        /// 是否上传跟踪号
        /// </summary>
        public bool? IsUpLogisticsNo { get; set; }

        /// <summary>
        /// 订单批次Id
        /// </summary>
        public List<Guid> BatchIds { get; set; }

        /// <summary>
        /// 打标Id
        /// </summary>
        [JsonProperty("TagId")]
        public List<int> TagIds { get; set; }

        /// <summary>
        /// 是否需要获取未打标记订单
        /// </summary>
        public bool IsNotTagId { get; set; }

        /// <summary>
        /// 不在以下SKU内 最终作为select 子查询使用
        /// </summary>
        public List<string> NotInSkuCodes { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 库存是否充足
        /// </summary>
        public bool? IsAdequate { get; set; }

        /// <summary>
        /// 是否有物流单号
        /// </summary>
        public bool? IsLogisticsNoNull { get; set; }

        /// <summary>
        /// 前台订单状态
        /// </summary>
        public List<OnlineOrderStatus> OnlineOrderStatus { get; set; }

        /// <summary>
        /// 物流单批次Id
        /// </summary>
        public string LogisticsBatchId { get; set; }

        /// <summary>
        /// 订单创建时间
        /// </summary>
        public TimeRange OnlineCreateTime { get; set; }

        /// <summary>
        /// 预计发货时间
        /// </summary>
        public TimeRange DeliveryTime { get; set; }

        /// <summary>
        /// 打印时间
        /// </summary>
        public TimeRange PrintTime { get; set; }

        /// <summary>
        /// 订单修改时间
        /// </summary>
        public TimeRange OnlineModifiedTime { get; set; }

        /// <summary>
        /// 平台支付时间
        /// </summary>
        public TimeRange OnlinePaidTime { get; set; }

        /// <summary>
        /// 订单明细商品ID
        /// 根据lazada平台带进来的2重组
        /// </summary>
        public List<string> OnlineProductIds { get; set; }

        /// <summary>
        /// 是否扫描过 暂时只有出库包装单有
        /// </summary>
        public bool? IsScanning { get; set; }

        /// <summary>
        /// 通过Lp单号查 订单主表冗余了
        /// </summary>
        public string[] LpsNos { get; set; }

        /// <summary>
        /// 收件人联系人
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// 收件人手机号
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// No doc comment; sent as its own filter beside ContactName.
        /// </summary>
        public string BuyerName { get; set; }
        /// <summary>
        /// 订单过滤条件
        /// </summary>
        [JsonProperty("OrderFilterAttributes")]
        public OrderSearchFilter Filters { get; set; }

        /// <summary>
        /// 是否查询总数
        /// </summary>
        public bool? IsQueryTotal { get; set; } = true;

        /// <summary>
        /// 直邮添加订单标识
        /// </summary>
        public int? IsAePlus { get; set; }

        /// <summary>
        /// 云途订单导入
        /// </summary>
        public bool? IsComplete { get; set; }
    }

    /// <summary>
    /// 订单过滤条件(仅能用于订单主表上冗余的)
    /// </summary>
    public class OrderSearchFilter
    {
        /// <summary>
        /// 物流EUB
        /// </summary>
        public bool? HasLogisticsOnline { get; set; }

        /// <summary>
        /// 非官方面单号
        /// </summary>
        public bool? IsUnofficialLogisticsNo { get; set; }
    }
}
