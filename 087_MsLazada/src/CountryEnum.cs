using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Ms.Lazada
{
    /// <summary>
    /// 国家英文简称
    /// 印度尼西亚	ID
    /// 马来西亚	My
    /// 菲律宾	PH
    /// 新加坡	SG
    /// 泰国	TH
    /// 越南	VN
    /// </summary>
    public enum CountryEnum
    {
        /// <summary>
        /// Display holds the Chinese name and Description the English name; the member name is the
        /// two-letter code sent to the API.
        /// </summary>
        [Display(Name = "新加坡"), Description("Singapore")]
        SG,
        [Display(Name = "印度尼西亚"), Description("Indonesia")]
        ID,
        [Display(Name = "越南"), Description("Vietnam")]
        VN,
        [Display(Name = "菲律宾"), Description("Philippines")]
        PH,
        [Display(Name = "泰国"), Description("Thailand")]
        TH,
        [Display(Name = "马来西亚"), Description("Malaysia")]
        MY
    }
}
