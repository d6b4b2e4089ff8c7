using System;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 订单申报商品详细信息列表
    /// </summary>
    public class OrderDetailInfo
    {
        /// <summary>
        /// Holds the unrounded unit value; DeclareValue rounds it on every read.
        /// </summary>
        decimal _declareValue;
        /// <summary>
        /// Stored and returned as set. It is neither rounded nor derived from DeclareValue x
        /// Quantity, so the two can disagree.
        /// </summary>
        decimal _declareTotalValue;

        /// <summary>
        /// 外部业务订单号
        /// </summary>
        public string OwerOrder { get; set; }
        /// <summary>
        /// 申报品名(中文)
        /// </summary>
        public string TradeNameCn { get; set; }
        /// <summary>
        /// 申报品名(英文)
        /// </summary>
        public string TradeNameEn { get; set; }
        /// <summary>
        /// 单价（申报价值）
        /// </summary>
        public decimal DeclareValue { get => Math.Round(_declareValue, 2); set => _declareValue = value; }
        /// <summary>
        /// 总价（申报总价）
        /// </summary>
        public decimal DeclareTotalValue { get => _declareTotalValue; set => _declareTotalValue = value; }

        /// <summary>
        /// 申报重量
        /// </summary>
        public decimal DeclareWeight { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Uint { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string SkuCode { get; set; }
        /// <summary>
        /// 海关编码
        /// </summary>
        public string HsCode { get; set; }

        /// <summary>
        /// 父商品ID
        /// </summary>
        public string ProductId { get; set; }

        /// <summary>
        /// 子商品ID
        /// </summary>
        public string ChildId { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 属性
        /// </summary>
        public string Properties { get; set; }

        /// <summary>
        /// 图片 
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 商品链接
        /// </summary>
        public string LinkUrl { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        #region 申报附加信息(目前定义到商品一级，实际应该按照物流公司的要求具体对应)

        /// <summary>
        /// 易碎品
        /// </summary>
        public bool IsFragile { get; set; }
        /// <summary>
        /// 液体
        /// </summary>
        public bool IsLiquid { get; set; }
        /// <summary>
        /// 化妆品
        /// </summary>
        public bool IsCosmetic { get; set; }
        /// <summary>
        /// 锂电池
        /// </summary>
        public bool IsLithiumBattery { get; set; }
        /// <summary>
        /// 纯电池
        /// </summary>
        public bool IsPureBattery { get; set; }
        /// <summary>
        /// 是否含特殊商品(如食品、饮片、药品等)
        /// </summary>
        public bool ContainsSpecialGoods { get; set; }
        /// <summary>
        /// 是否是粉末
        /// </summary>
        public bool IsPowder { get; set; }
        /// <summary>
        /// 商家海关备案号（一列商品有一个企业备案号，建议在送报关时再重置商家备案号，以适应欧洲专一类型的商家）
        /// </summary>
        public string TaxNumber { get; set; }

        /// <summary>
        /// 币制
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// 产地 CN
        /// </summary>
        public string Origin { get; set; }

        #endregion
    }
}
