/*
 * Holds one order detail's customs declaration as edited input, with data-annotation rules on
 * weight, price, names and quantity. Setting CustomsPrice also fills FormerCustomsPrice the first
 * time, so the commercial invoice price keeps the first value assigned. A direct assignment of
 * FormerCustomsPrice still overwrites it.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.ERP.Entity
{
    public class CustomsInfoDto
    {

        /// <summary>
        /// 订单产品明细Id
        /// </summary>

        public int? OrderDetailId { get; set; }


        public string CustomsCode { get; set; }



        /// <summary>
        /// Required fails only on null, and the Range bounds are inclusive.
        /// </summary>
        [Required(ErrorMessage = "报关重量未填写-Order_CustomsWeigthIsNull")]
        [Range(0, 1000000, ErrorMessage = "报关重量必须大于0小于100w")]
        public double? CustomsWeight { get; set; }

        private decimal? customsPrice;

        public decimal? CustomsPrice
        {
            get { return customsPrice; }
            set
            {
                customsPrice = value;
                // Only a null FormerCustomsPrice gets filled. Set CustomsPrice to 5 and then 8,
                // and FormerCustomsPrice stays 5. Set it to null first, and FormerCustomsPrice
                // stays null, so a later non-null value still fills it.
                if (FormerCustomsPrice == null)
                    FormerCustomsPrice = value;
            }
        }

        /// <summary>
        /// 商业发票报关价
        /// </summary>
        [Required(ErrorMessage = "报关价格未填写-Order_CustomsPriceIsNull")]
        [Range(0, 9999999, ErrorMessage = "报关价格必须大于0小于1000w")]
        public decimal? FormerCustomsPrice { get; set; }



        [Required(ErrorMessage = "报关中文品名未填写-Order_CustomsNameCnIsNull")]
        public string CustomsNameCn { get; set; }

        [Required(ErrorMessage = "报关英文品名未填写-Order_CustomsNameEnIsNull")]
        public string CustomsNameEn { get; set; }

        [Required(ErrorMessage = "报关数量未填写-Order_CustomsNumberIsNull")]
        public int? Quantity { get; set; }

        public ProductCharacterDto ProductCharacter { get; set; }

        public string CustomsSku { get; set; }

        public string ProductId { set; get; }

        public string DtlNo { get; set; }

        public string GlobalProductId { get; set; }

        /// <summary>
        /// 单号
        /// </summary>
        public string OnlineOrderNo { get; set; }

        /// <summary>
        /// 在线订单明细号
        /// </summary>
        public string OnlineOrderDtlNo { get; set; }
    }
}
