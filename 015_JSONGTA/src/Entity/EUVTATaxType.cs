using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// eu订单增值税纳税类型
    /// </summary>
    public enum EUVTATaxType
    {
        /// <summary>
        /// IOSS一站式非欧盟卖家进口货物增值税电子集中申报业务
        /// 参考链接:
        /// 1. https://ec.europa.eu/taxation_customs/individuals/ioss_en
        /// 2. http://ec.europa.eu/taxation_customs/individuals/buying-goods-abroad/ioss/what-is-ioss-exactly/ioss-quick-guide_en/
        /// </summary>
        [Display(Name = "IOSS税号")]
        IOSSTAX = 0
    }
}
