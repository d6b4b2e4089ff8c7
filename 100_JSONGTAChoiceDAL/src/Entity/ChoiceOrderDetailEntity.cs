using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.DAL.Entity
{
    /// <summary>
    /// One purchase-order line, linked to its order through OrderLocalId.
    /// </summary>
    public class ChoiceOrderDetailEntity
    {
        /// <summary>
        /// 本地订单Id
        /// </summary>
        public int LocalId { get;set;}

        /// <summary>
        /// 采购单本地Id
        /// </summary>
        public int OrderLocalId { get;set;}

        /// <summary>
        /// 商品Id
        /// </summary>
        public long ProductId { get;set;}

        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get;set;}
        
        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity { get;set;}
        

        /// <summary>
        /// Sku码
        /// </summary>
        public string StoreCode { get;set;}

        /// <summary>
        /// Sku Barcode
        /// </summary>
        public string Barcode { get; set; }
        
        /// <summary>
        /// 图片
        /// </summary>
        public string ImageUrl { get;set;}

        /// <summary>
        /// Serialized extra fields stored as text.
        /// </summary>
        public string ExtendFields { get; set; }

        /// <summary>
        /// 采购金额
        /// </summary>
        public double NoTaxPurchaseAmountDec { get; set; }

        /// <summary>
        /// 含税采购金额
        /// </summary>
        public double PurchaseAmountDec { get; set; }

        /// <summary>
        /// 不含税采购价
        /// </summary>
        public double NoTaxPurchasePriceDec { get; set; }

        /// <summary>
        /// 含税采购价
        /// </summary>
        public double PurchasePriceDec { get; set; }

        /// <summary>
        /// 税率
        /// </summary>
        public double TaxRate { get; set; }

        //入库次品数
        public int ReceivedDefectiveQty { get; set; }

        //入库良品数
        public int ReceivedNormalQty { get; set; }

        /// <summary>
        /// 需要实际发给师傅的采购数量
        /// </summary>
        public string ChoiceSkuProducts { get; set; }
    }
}
