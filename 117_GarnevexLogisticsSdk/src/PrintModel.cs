/*
 * Payload for a print request. PrintModel lists print numbers with shop identity, account
 * credentials and user id, and may carry a CaiNiao token plus a list of CaiNiao entries. Each
 * entry pairs a print number and reference text with a CaiNiaoPrintInfo that holds an order remark
 * and products made of an image URL and a description.
 */
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk
{
    public class PrintModel
    {
        /// <summary>
        /// 物流打印单号
        /// </summary>
        public List<string> PrintNos { get; set; }

        /// <summary>
        /// 网店身份
        /// </summary>
        public string ShopIdentity { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        public string Account { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        public string PassWord { get; set; }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 菜鸟电子面单Token
        /// </summary>
        public string CaiNiaoToken { get; set; }

        /// <summary>
        /// The property shares its name with its element type. Any list, including null, is
        /// accepted.
        /// </summary>
        public List<CaiNiao> CaiNiao { get; set; }
    }

    public class CaiNiao
    {
        public CaiNiaoPrintInfo CaiNiaoPrintInfo { get; set; }

        /// <summary>
        /// 订单附言
        /// </summary>
        public string MoreReferenceNo { get; set; }

        /// <summary>
        /// 菜鸟电子面单
        /// </summary>
        public string PrintNo { get; set; }
    }

    /// <summary>
    /// Print-time extras for one entry: the order remark and its product list.
    /// </summary>
    public class CaiNiaoPrintInfo
    {
        /// <summary>
        /// 订单备注
        /// </summary>
        public string orderRemark { get; set; }

        /// <summary>
        /// The lowercase member names are what any name-based serializer emits, so renaming them
        /// changes the output field names.
        /// </summary>
        public List<CaiNiaoProduct> product { get; set; }
    }

    public class CaiNiaoProduct
    {
        public string imageUrl { get; set; }

        public string productDescription { get; set; }
    }
}
