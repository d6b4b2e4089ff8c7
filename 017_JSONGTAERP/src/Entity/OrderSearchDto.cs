using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.ERP.Enum;


namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单搜索
    /// </summary>
    public class OrderSeachDto : PageQueryModel
    {
        #region 排序
        /// <summary>
        /// 排序
        /// </summary>
        public List<OrderSeachOrderBy> OrderBy { get; set; }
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
        #endregion

        #region 订单状态
        /// <summary>
        /// 订单状态
        /// </summary>
        public OrderStatus? OrderStatus { get; set; }

        /// <summary>
        /// 订单状态集合
        /// </summary>
        public List<OrderStatus> OrderStatusList { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public PlatformType? PlatformTypes { get; set; }

        /// <summary>
        /// 合并和拆分状态
        /// </summary>
        public MergeSplitStatus? MergeSplitStatus { get; set; }

        /// <summary>
        /// 打印状态
        /// </summary>
        public EnumSetPrintStatus? PrintStatus { get; set; }

        /// <summary>
        /// 订单明细商品状态
        /// </summary>
        public List<ProductStatus> ProductStatus { get; set; }

        /// <summary>
        /// 是否 出库包装单 和入库单分开算
        /// </summary>
        public bool IsByPackageType { get; set; }

        /// <summary>
        /// 发货类型
        /// </summary>
        public DeliveryType? DeliveryType { get; set; }

        /// <summary>
        /// 物流状态
        /// </summary>
        public LogisticsStatus? LogisticsStatus { get; set; }

        /// <summary>
        /// 是否上架,false:入库单 true:出库包装单
        /// 入库单查询OrderStatus是待发货 出库包装单是同步中
        /// </summary>
        public bool? IsShelving { get; set; }

        /// <summary>
        /// 审核通过订单
        /// </summary>
        public bool? IsAuditing { get; set; }

        /// <summary>
        /// Reads as true whenever IsShelving is true, whatever was set, and the getter also
        /// overwrites the stored value with true, so a later IsShelving = false does not bring back
        /// an earlier false or null.
        /// </summary>
        public bool? IsFollow
        {
            get
            {
                if (IsShelving.HasValue && IsShelving.Value)
                {
                    // Writing the field inside the getter makes the first read sticky: once read
                    // with IsShelving true, isFollow stays true until the setter is called again.
                    isFollow = true;
                }
                return isFollow;
            }
            set { isFollow = value; }
        }

        /// <summary>
        /// Backing field for IsFollow; may be null, meaning no filter, unless IsShelving forces it
        /// to true.
        /// </summary>
        private bool? isFollow;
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

        /// <summary>
        /// Pairs each order number with its shop, since the same online order number can occur in
        /// more than one shop.
        /// </summary>
        public List<HasMessageOrderDto> HasMessageOrderNos { get; set; }
        #endregion

        #region 店铺
        /// <summary>
        /// 店铺
        /// </summary>
        public int[] ShopIds { get; set; }

        /// <summary>
        /// 非店铺
        /// </summary>
        public List<int> NotShopIds { get; set; }
        #endregion

        #region 收货信息
        /// <summary>
        /// 国家
        /// </summary>
        public string[] Country { get; set; }

        /// <summary>
        /// 订单金额 只有在主内等于范围查询
        /// </summary>
        public decimal? OrderAccount { get; set; }

        /// <summary>
        /// 订单金额范围 
        /// </summary>
        public decimal[] OrderAccountRange { get; set; }
        #endregion

        #region 订单时间
        /// <summary>
        /// 运输剩余时间(天)
        /// </summary>
        public int? RemainingDeliveryTimeDay { get; set; }
        #endregion

        #region 来源订单Id
        /// <summary>
        /// 来源订单 用于拆分和合并查询
        /// </summary>
        public List<int> SiOrderIds { get; set; }
        #endregion

        /// <summary>
        /// 物流类型
        /// </summary>
        public List<string> LogisticsType { get; set; }

        /// <summary>
        /// 关联的订单Id Eg: 订单创建物流订单  关联订单的Id就是物流订单的Id
        /// </summary>
        public List<int> RelatedSiOrderId { get; set; }

        /// <summary>
        /// 订单来源
        /// </summary>
        public List<SourceType> SourceType { get; set; }

        /// <summary>
        /// 是否上传跟踪号
        /// </summary>
        public bool? IsUpLogisticsNo { get; set; }

        /// <summary>
        /// 订单批次Id
        /// </summary>
        public List<Guid> BatchIds { get; set; }
        /// <summary>
        /// 订单来源 灰度模式下使用
        /// </summary>
        public SourceType? CreatedFrom { get; set; }
        /// <summary>
        /// 打标Id
        /// </summary>
        public List<int> Tagid { get; set; }

        /// <summary>
        /// 是否需要获取未打标记订单
        /// </summary>
        public bool IsNotTagId { get; set; }

        /// <summary>
        /// 不在以下SKU内
        /// </summary>
        public List<string> NotInSkuCodes { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 是否充足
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
        /// 是否请求运输预报payload
        /// </summary>
        public bool? IsNeedLogisticsForecast { get; set; }

        /// <summary>
        /// 运输预报状态
        /// </summary>
        public LogisticsForecastStatus? LogisticsForecastStatus { get; set; }

        /// <summary>
        /// 订单信用状态 新增方法时 加在最后,添加在这里 储存成功 就是完整订单了
        /// </summary>
        public bool? IsComplete { get; set; }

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
        /// 平台支付时间
        /// </summary>
        public TimeRange OnlinePaidTime { get; set; }

        /// <summary>
        /// 是否平台支付时为空
        /// </summary>
        public bool? OnlinePaidTimeIsNull { get; set; }

        /// <summary>
        /// 打印时间
        /// </summary>
        public TimeRange PrintTime { get; set; }

        /// <summary>
        /// 订单修改时间
        /// </summary>
        public TimeRange OnlineModifiedTime { get; set; }

        /// <summary>
        /// 延用原运输预报延期字段，新增发货类型，代替input参数
        /// </summary>
        public TimeRange FakeDeliveryTime
        {
            // Write-only: there is no getter, so a serializer can fill it from input but never
            // writes it out, and reading it back is not possible.
            set
            {
                // A null range or one with neither end set is ignored, so an empty date filter
                // does not switch DeliveryType to FakeDeclare.
                if (value != null && (value.StartTime.HasValue || value.EndTime.HasValue))
                {
                    // Both DeliveryTime and DeliveryType are overwritten here, so this setter wins
                    // or loses against direct assignment of those two depending on which is
                    // applied last.
                    DeliveryTime = value;
                    DeliveryType = Enum.DeliveryType.FakeDeclare;
                }
            }
        }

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
        /// 订单过滤条件
        /// </summary>
        public OrderFilterAttributes OrderFilterAttributes { get; set; }

        /// <summary>
        /// 通过Lp单号查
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
        /// No doc comment; matched as a separate buyer-name filter beside ContactName.
        /// </summary>
        public string BuyerName { get; set; }
        /// <summary>
        /// 是否查询订单总数（数量多时，count耗时巨大，不需要总数可设置为false，查询速度大幅提升）
        /// </summary>
        public bool? IsQueryTotal { get; set; }

        /// <summary>
        /// 是否过滤拆分和合并的原订单
        /// </summary>
        public bool? IsFilterSplitMergeOriginalOrder { get; set; } = true;

        /// <summary>
        /// 返回是否有补发单
        /// </summary>
        public bool? HasReissue { get; set; } = true;

        /// <summary>
        /// 模糊查询的SKu
        /// </summary>
        public List<string> SkuCodes { get; set; } = new List<string>();

        /// <summary>
        /// 精确查询的SKU
        /// </summary>
        public List<string> ExactSkuCodes { get; set; } = new List<string>();

        /// <summary>
        /// 是否需要填充
        /// </summary>
        public bool NeedFullField { get; set; } = true;
    }

    /// <summary>
    /// 时间范围
    /// </summary>
    public class TimeRange
    {
        /// <summary>
        /// Stored exactly as set; only the getter widens a date-only value to the end of that day.
        /// </summary>
        private DateTime? endTime;

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// 结束时间 只有日期时取当天最后一秒
        /// </summary>
        public DateTime? EndTime
        {
            get
            {
                // A value whose time part is exactly midnight counts as date-only, so an explicit
                // 00:00:00 end time is also widened.
                if (endTime.HasValue && endTime.Value.Date == endTime.Value)
                {
                    // Example: 2020-03-05 00:00:00 is returned as 2020-03-05 23:59:59, so an
                    // inclusive filter covers the whole day; the last second's fractions are still
                    // excluded.
                    return endTime.Value.Date.AddHours(24).AddSeconds(-1);
                }
                return endTime;
            }
            set { endTime = value; }
        }
    }

    /// <summary>
    /// 高级搜索排序
    /// </summary>
    public class OrderSeachOrderBy : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized applies only to binary serialization; Json.NET still writes public Angle
        /// unless its own attributes exclude it.
        /// </summary>
        [NonSerialized]
        private int _angle;
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit accessors over a field are needed so [NonSerialized] can sit on the delegate
        /// field and binary serialization does not try to serialize WPF subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged { add { _propertyChanged += value; } remove { _propertyChanged -= value; } }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Null-conditional call: raising with no subscribers is a no-op.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// 排序字段
        /// </summary>
        public EnumOrderSeachOrderByField Field { get; set; }

        private bool _isDescending;


        /// <summary>
        /// 排列方向
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.Web.Script.Serialization.ScriptIgnore]
        public int Angle
        {
            // Rotation in degrees for a sort-direction arrow in the WPF view; driven by
            // IsDescending.
            get { return _angle; }
            set
            {
                // Raises PropertyChanged only on a real change, avoiding redundant UI refreshes.
                if (_angle != value)
                {
                    _angle = value;
                    OnPropertyChanged("Angle");
                }
            }
        }

        /// <summary>
        /// Setting this also sets Angle: 180 for descending, 0 for ascending, so the two stay in
        /// step as long as Angle is not set directly.
        /// </summary>
        public bool IsDescending
        {
            get { return _isDescending; }
            set
            {
                if (_isDescending != value)
                {
                    _isDescending = value;
                    OnPropertyChanged("IsDescending");
                    // Runs only when the value changed, so Angle keeps any direct assignment until
                    // direction flips.
                    if (IsDescending)
                    {
                        Angle = 180;
                    }
                    else
                    {
                        Angle = 0;
                    }
                }
            }
        }


    }
    /// <summary>
    /// Key of an order that has a message: online order number plus shop id.
    /// </summary>
    public class HasMessageOrderDto
    {
        public string OnlineOrderNo { get; set; }

        public int ShopId { get; set; }
    }

    public static class OrderSeachDtoExtend
    {
        /// <summary>
        /// Returns false when a single-status filter is given without any non-empty order number;
        /// otherwise true. Has the side effect of stripping null and empty entries from
        /// OnlineOrderNos.
        /// </summary>
        public static bool VerifyOrderNoAndStatus(this OrderSeachDto dto)
        {
            // A null dto throws instead of returning false, so callers get an exception rather
            // than a rejection.
            if (dto == null)
                throw new Exception("未找到订单");

            if (dto.OnlineOrderNos != null)
            {
                // Copy to a list because arrays cannot remove elements; the array is replaced, not
                // edited in place.
                var list = dto.OnlineOrderNos.ToList();
                list.RemoveAll(string.IsNullOrEmpty);
                dto.OnlineOrderNos = list.ToArray();
            }
            // An array that was all blanks is now empty and so counts the same as no order
            // numbers.
            if ((dto.OnlineOrderNos == null || !dto.OnlineOrderNos.Any()) && dto.OrderStatus.HasValue)
            {
                return false;
            }

            // True also when neither order numbers nor a status are given.
            return true;
        }
    }
}
