using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Abstract base despite the interface-style name; it holds the shared declaration fields
    /// inherited by the customs DTOs.
    /// </summary>
    public abstract class ICustomsInfoNewDto
    {


        public int Id { get; set; }
        /// <summary>
        /// Subclasses that declare OrderDetailid again hide this property, so the value seen
        /// depends on the static type used.
        /// </summary>
        public int OrderDetailid { get; set; }

        /// <summary>
        /// 海关编码  
        /// </summary> 
        [DisplayName("海关编码")] 
        public string CustomsCode { get; set; }

        /// <summary>
        /// SKU  
        /// </summary> 
        [DisplayName("SKU")] 
        public string ProductSku { get; set; }

        /// <summary>
        /// 重量(克)
        /// </summary> 
        [DisplayName("重量")] 
        public int Weight { get; set; }

        /// <summary>
        /// 数量 
        /// </summary> 
        [DisplayName("数量")] 
        public int Quantity { get; set; } 

        /// <summary>
        /// 报关价格
        /// </summary> 
        [DisplayName("报关价格")] 
        public decimal Price { get; set; } 

        /// <summary>
        /// 报关中文名称  
        /// </summary> 
        [DisplayName("报关中文名称")] 
        public string NameCn { get; set; }

        /// <summary>
        /// 报关英文名称  
        /// </summary> 
        [DisplayName("报关英文名称")] 
        public string NameEn { get; set; }

        /// <summary>
        /// 在线产品Id
        /// </summary> 
        public string OnlineProductId { get; set; }

        /// <summary>
        /// 产品特征－是否含有电池
        /// </summary> 
        public bool IsIncludeBattery { get; set; }

        /// <summary>
        /// 产品特征－是否含有非液体化妆品
        /// </summary> 
        public bool IsIncludeNonLiquidCosmetic { get; set; }

        /// <summary>
        /// 产品特征－是否含有纯电池
        /// </summary> 
        public bool IsPureBattery { get; set; }

        /// <summary>
        /// 产品特征－是否含有易碎品
        /// </summary>
        public bool IsFragile { get; set; }

        /// <summary>
        /// 产品特性－是否含有特殊品
        /// </summary>
        public bool IsIncludeSpecialItem
        { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary> 
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary> 
        public DateTime ModifiedTime { get; set; }
    }
}
