/*
 * Threshold kinds valued 0 to 3. Amount and Quantity are distinct values from AMOUNT and QUANTITY.
 */
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public enum CriteriaType
    {
        [Display(Name = "订单金额达到门槛")]
        AMOUNT,
        [Display(Name = "满件")]
        QUANTITY,
        Amount,
        Quantity
    }
}
