/*
 * One product line of an order, carrying platform identifiers, product data, customs declaration
 * values, stock details and logistics details. Almost all members are plain settable properties.
 * DisplayName attributes attach Chinese labels, and StringEnumConverter makes Newtonsoft write
 * ProductSalesMethod by name. ProductImgUrlText simply returns ProductImgUrl, and ChannelPro is
 * rebuilt from ProductCharacter on every read. OrderInfoDto.GetProductStatus filters these lines
 * by OnlineOrderNo, counts distinct OnlineOrderDtlNo values and sums Quantity.
 */
using JSON.GTA.ERP.Enum;
using System;
using System.Collections.Generic;
using JSON.GTA.ERP.Common;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.ERP.Entity
{
    public class OrderDetailDto
    {
        /// <summary>
        /// Record key; it is non-nullable, so it reads 0 when never set.
        /// </summary>
        public int Id { get; set; }

        public int ShopId { get; set; }

        /// <summary>
        /// GetProductStatus matches a line to its order by an exact, case-sensitive comparison of
        /// this string with the order number. A value that differs only in case or spacing
        /// therefore keeps the line out of that order's count.
        /// </summary>
        public string OnlineOrderNo { get; set; }

        public int SiOrderId { get; set; }

        /// <summary>
        /// Within one order, more than one distinct value here makes GetProductStatus return
        /// Mutiple. Lines that share one value are treated as the same product, and only their
        /// quantities are added together.
        /// </summary>
        public string OnlineOrderDtlNo { get; set; }

        /// <summary>
        /// Line-level remark. ProductRemark further down is a separate field, and this class copies
        /// neither into the other.
        /// </summary>
        public string OnlineRemark { get; set; }

        public string OnlineProductId { get; set; }

        /// <summary>
        /// 商品Sku
        /// </summary>
        [System.ComponentModel.DisplayName("商品编码")]
        public string SkuCode { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        [System.ComponentModel.DisplayName("商品名称")]
        public string ProductName { get; set; }

        /// <summary>
        /// 产品属性
        /// </summary>
        [System.ComponentModel.DisplayName("产品属性")]
        public object Properties { get; set; }

        /// <summary>
        /// 产品数量
        /// </summary>
        [System.ComponentModel.DisplayName("产品数量")]
        public int Quantity { get; set; }

        /// <summary>
        /// 产品重量
        /// </summary>
        [System.ComponentModel.DisplayName("产品重量")]
        public double? Weight { get; set; }

        /// <summary>
        /// 产品单位
        /// </summary>
        [System.ComponentModel.DisplayName("产品单位")]
        public string Unit { get; set; }

        /// <summary>
        /// 产品价格
        /// </summary>
        [System.ComponentModel.DisplayName("产品价格")]
        public decimal? Price { get; set; }

        /// <summary>
        /// 货币种类
        /// </summary>
        [System.ComponentModel.DisplayName("货币种类")]
        public string Currency { get; set; }

        /// <summary>
        /// 产品图片
        /// </summary>
        [System.ComponentModel.DisplayName("产品图片")]
        public string ProductImgUrl { get; set; }

        /// <summary>
        /// 产品图片链接
        /// </summary>
        [System.ComponentModel.DisplayName("产品图片链接")]
        public string ProductImgUrlText { get { return ProductImgUrl; } }

        /// <summary>
        /// Numeric key kept apart from the string OnlineOrderNo; nothing in this class links or
        /// checks the two against each other.
        /// </summary>
        public int OrderId { get; set; }

        public string LogisticsType { get; set; }

        /// <summary>
        /// The customs fields below are nullable, so null means "not filled" rather than zero.
        /// Weight is double? while price is decimal?, matching the types of Weight and Price above.
        /// </summary>
        [System.ComponentModel.DisplayName("海关编码")]
        public string CustomsCode { get; set; }

        [System.ComponentModel.DisplayName("报关重量")]
        public double? CustomsWeight { get; set; }

        [System.ComponentModel.DisplayName("报关价格")]
        public decimal? CustomsPrice { get; set; }

        [System.ComponentModel.DisplayName("报关中文品名")]
        public string CustomsNameCn { get; set; }

        [System.ComponentModel.DisplayName("报关英文品名")]
        public string CustomsNameEn { get; set; }

        /// <summary>
        /// Raw value behind ChannelPro. Each read of ChannelPro passes this value, null included,
        /// to ProductCharacterDto.GetInstance, so changing it changes what ChannelPro returns on
        /// the next read.
        /// </summary>
        [System.ComponentModel.DisplayName("产品特性")]
        public int? ProductCharacter { get; set; }

        /// <summary>
        /// Kept separate from CustomsPrice and Price; this class derives none of these three from
        /// another.
        /// </summary>
        public decimal? ActualDeclarationPrice { get; set; }

        /// <summary>
        /// 产品特性
        /// </summary>
        public ProductCharacterDto ChannelPro { get { return ProductCharacterDto.GetInstance(ProductCharacter); } }

        /// <summary>
        /// 是否有报关信息
        /// </summary>
        public bool? HasCustoms { get; set; }

        /// <summary>
        /// Non-nullable, so a line deserialized without this field holds 0.
        /// </summary>
        public int EnterpriseId { get; set; }

        /// <summary>
        /// 批次数量
        /// </summary>
        public int LotNum { get; set; }

        /// <summary>
        /// Name value kept alongside the LogisticsType string; the two are set independently.
        /// </summary>
        [System.ComponentModel.DisplayName("物流名称")]
        public string LogisticsTypeName { get; set; }
        /// <summary>
        /// 全球产品Id
        /// </summary>
        public string GlobalProductId { get; set; }
        /// <summary>
        /// 本地产品Id
        /// </summary>
        public Guid? LocalProductId { get; set; }
        /// <summary>
        /// 成本价
        /// </summary>
        public decimal? CostPrice { get; set; }
        /// <summary>
        /// 是否配货
        /// </summary>
        public bool IsPair { get; set; }
        /// <summary>
        /// 剩余到期时间  负数则已过期
        /// </summary>
        public int SurplusExpiryMinutes { get; set; }
        /// <summary>
        /// 商品Sku
        /// </summary>
        [System.ComponentModel.DisplayName("商品Sku")]
        public string ProductSku { get; set; }
        /// <summary>
        /// 识别码
        /// </summary>
        [System.ComponentModel.DisplayName("识别码")]
        public string Identifier { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        [System.ComponentModel.DisplayName("商品编码")]
        public string ProductCode { get; set; }

        /// <summary>
        /// A further product key beside GlobalProductId (a string) and LocalProductId (a Guid?).
        /// This class fills none of the three from another.
        /// </summary>
        public Guid? ProductId { get; set; }
        /// <summary>
        /// 是否满足组合商品条件
        /// </summary>
        public bool IsAdequate { get; set; }
        /// <summary>
        /// 产品销售方式
        /// </summary>
        [System.ComponentModel.DisplayName("产品销售方式")]
        [JsonConverter(typeof(StringEnumConverter))]
        public JSON.GTA.ERP.Enum.SalesMethod ProductSalesMethod { get; set; }
        /// <summary>
        /// 商品备注
        /// </summary>
        [System.ComponentModel.DisplayName("商品备注")]
        public string ProductRemark { get; set; }
        /// <summary>
        /// 商品中文名称
        /// </summary>
        [System.ComponentModel.DisplayName("商品中文名称")]
        public string ProductWareNameCn { get; set; }
        /// <summary>
        /// 商品可用库存
        /// </summary>
        public int ProductCanUseStock { get; set; }
        /// <summary>
        /// 商品图片地址
        /// </summary>
        public string ProductUrl { get; set; }
        /// <summary>
        /// 组合信息
        /// </summary>
        [System.ComponentModel.DisplayName("组合信息")]
        public string ProductCombinat { get; set; }
        /// <summary>
        /// 商品成本价
        /// </summary>
        public decimal ProductCostPrice { get; set; }
        /// <summary>
        /// 变体id
        /// </summary>
        public string VariationSku { get; set; }
        /// <summary>
        /// 托管服务费率
        /// </summary>
        public decimal EscrowFeeRate { get; set; }
        /// <summary>
        /// 智能渠道
        /// </summary>
        public int LogisticStypeId { get; set; }
        /// <summary>
        /// OnlineLogisticsServiceCode+ProductWareHouseId
        /// </summary>
        public string OnlineLogisticsWarehouseType { get; set; }
        /// <summary>
        /// 配货操作人
        /// </summary>
        public string SendGoodsOperator { get; set; }
        /// <summary>
        /// 商品英文名称
        /// </summary>
        [System.ComponentModel.DisplayName("商品英文名称")]
        public string ProductNameEn { get; set; }
        /// <summary>
        /// 商品原始链接
        /// </summary>
        [System.ComponentModel.DisplayName("来源链接")]
        public string ProductSourceUrl { get; set; }
        /// <summary>
        /// 唯一标识图片，用于抓取手机淘宝等没有抓取的信息时，判定是否同款商品();留今后备用字段
        /// </summary>
        public string ImageIdentity { get; set; }

        /// <summary>
        /// 仓内子商品
        /// </summary>
        public List<SubProductRelatedIdSKUDto> WarehouseSubProducts { get; set; } = null;

        /// <summary>
        /// 原单价（重新计算订单金额时，当给订单商品的Price赋值为原单价*单品折扣时，该字段赋值为原单价）
        /// </summary>
        public decimal? OriginalPrice { get; set; }
    }
}
