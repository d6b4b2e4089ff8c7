/*
 * Lists API base URLs, each stored as the Display attribute's Name on an enum member. Members have
 * explicit values 1 to 6, so the default value 0 matches no member.
 */
using System.ComponentModel.DataAnnotations;

namespace Ms.Lazada
{
    /// <summary>
    /// 服务器地址
    /// </summary>
    public enum LazadaServiceEndpoints
    {
        [Display(Name = "https://api.lazada.com.my/")]
        Malaysia =1,

        [Display(Name = "https://api.lazada.co.th/")]
        Indonesia =2,

        [Display(Name = "https://api.lazada.vn/")]
        Thailand =3,

        [Display(Name = "https://api.lazada.com.ph/")]
        Singapore =4,

        [Display(Name = "https://api.lazada.sg/")]
        Vietnam = 5,

        [Display(Name = "https://api.lazada.co.id/")]
        Philippines = 6
    }
}
