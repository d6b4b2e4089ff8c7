/*
 * Plain data classes that describe the order-creation request for the logistics service and its
 * customs invoice lines. No JsonProperty attributes are applied, so Newtonsoft.Json writes each
 * property under its name exactly as written. The lowercase names of SmCreateOrderReq and the
 * camelCase names of SMORDER therefore produce different JSON keys for the same fields. The
 * camelCase names, such as reName, hubInCode and descrName, match the keys of the anonymous object
 * that ViewModels.JsonDatas serializes for the createOrder call.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JSON.GTA.Logistics.NORDANIX
{
    /// <summary>
    /// Container only: the request types are nested inside it, so other code reaches them as
    /// SMRJapi.SmCreateOrderReq and so on.
    /// </summary>
    public class SMRJapi
    {
        #region Request
        /// <summary>
        /// 请求_确认订单
        /// </summary>
        public class SmCreateOrderReq
        {
            /// <summary>
            /// Names in this class are all lowercase, apart from seller_nick. Because no naming
            /// strategy or attribute is set here, a serialized instance uses these exact keys.
            /// </summary>
            public string platformtype { get; set; }
            public string referenceno { get; set; }
            public string refno { get; set; }
            public string hubincode { get; set; }
            /// <summary>
            /// Parcel count as a whole number, while the weight below is a decimal; JsonDatas
            /// always sends 1 for the camelCase pcs key.
            /// </summary>
            public int pcs { get; set; }
            public decimal weig { get; set; }
            public string goodstype { get; set; }
            /// <summary>
            /// Amount and currency are sent as separate fields: codcharge holds the amount and
            /// codchargecur holds the currency code. The insurance and cccharge pairs below follow
            /// the same pattern.
            /// </summary>
            public decimal codcharge { get; set; }
            public string codchargecur { get; set; }
            public string remark { get; set; }
            public string rename { get; set; }
            public string recompany { get; set; }
            public string retel { get; set; }
            /// <summary>
            /// Second phone and extra address lines exist only in this lowercase class; SMORDER has
            /// a single reTel and reAddr.
            /// </summary>
            public string retel2 { get; set; }
            public string readdr { get; set; }
            public string readdr2 { get; set; }
            public string readdr3 { get; set; }
            public string recountrycode { get; set; }
            public string recountry { get; set; }
            public string restate { get; set; }
            public string recity { get; set; }
            public string redistrict { get; set; }
            public string rehouseno { get; set; }
            public string rezip { get; set; }
            public string reemail { get; set; }
            public string recode { get; set; }
            public string decvaluecur { get; set; }
            public string sdname { get; set; }
            public string sdcompany { get; set; }
            public string sdtel { get; set; }
            public string sdaddr { get; set; }
            public string sdcountry { get; set; }
            public string sdstate { get; set; }
            public string sdcity { get; set; }
            public string sdzip { get; set; }
            public string sdemail { get; set; }
            public string buyerid { get; set; }
            public string seller_nick { get; set; }
            public string isreturnsign { get; set; }
            public string labelurl { get; set; }
            public decimal insurance { get; set; }
            public string insurancecur { get; set; }
            public string ccpayment { get; set; }
            public decimal cccharge { get; set; }
            public string ccchargecur { get; set; }
            public string extra1 { get; set; }
            public string extra2 { get; set; }
            public string extra3 { get; set; }
            public string extra4 { get; set; }
            public string extra5 { get; set; }
            /// <summary>
            /// Invoice lines use the lowercase invoice type, so this request and its lines share
            /// one naming style.
            /// </summary>
            public List<invoice> invoice { get; set; }
        }
        /// <summary>
        /// One invoice line in lowercase form. Unlike InvoiceItem, it also carries weights and a
        /// piece count, and its price is a decimal.
        /// </summary>
        public class invoice
        {
            public string descrname { get; set; }
            public string descrnameen { get; set; }
            public int qty { get; set; }
            public decimal price { get; set; }
            public string unit { get; set; }
            public string hscode { get; set; }
            public string origin { get; set; }
            public string uses { get; set; }
            public string material { get; set; }
            public string brand { get; set; }
            public string sku { get; set; }
            public string transactionurl { get; set; }
            public string remark { get; set; }
            /// <summary>
            /// Net weight and per-unit weight are separate fields, so callers fill each one
            /// themselves; nothing here derives one from the other.
            /// </summary>
            public decimal nweig { get; set; }
            public decimal unit_weig { get; set; }
            public int pcs { get; set; }
            public string include { get; set; }
        }
        /// <summary>
        /// camelCase invoice line, with the same keys that JsonDatas writes for each product:
        /// descrName, descrNameen, qty, price, hsCode, sku and remark. Its price is a double, not a
        /// decimal.
        /// </summary>
        public class InvoiceItem
        {
            public string descrName { get; set; }
            public string descrNameen { get; set; }
            public int qty { get; set; }
            public double price { get; set; }
            public string unit { get; set; }
            public string hsCode { get; set; }
            public string origin { get; set; }
            public string uses { get; set; }
            public string material { get; set; }
            public string brand { get; set; }
            public string sku { get; set; }
            public string transactionUrl { get; set; }
            public string remark { get; set; }
            public string include { get; set; }
        }
        /// <summary>
        /// camelCase form of the order request. Its keys match the anonymous object built in
        /// ViewModels.JsonDatas, although JsonDatas also sends reTel2 and reAddr2, which this class
        /// does not declare.
        /// </summary>
        public class SMORDER
        {
            public string platformType { get; set; }
            public string referenceno { get; set; }
            public string refno { get; set; }
            public string hubInCode { get; set; }
            public int pcs { get; set; }
            public decimal weig { get; set; }
            public string goodsType { get; set; }
            public decimal codCharge { get; set; }
            public string codChargeCur { get; set; }
            public string remark { get; set; }
            public string reName { get; set; }
            public string reCompany { get; set; }
            public string reTel { get; set; }
            public string reAddr { get; set; }
            public string reCountryCode { get; set; }
            public string reCountry { get; set; }
            public string reState { get; set; }
            public string reCity { get; set; }
            public string reDistrict { get; set; }
            public string reHouseno { get; set; }
            public string reZip { get; set; }
            public string reEmail { get; set; }
            public string reCode { get; set; }
            public string decValueCur { get; set; }
            public string sdName { get; set; }
            public string sdCompany { get; set; }
            public string sdTel { get; set; }
            public string sdAddr { get; set; }
            public string sdCountry { get; set; }
            public string sdState { get; set; }
            public string sdCity { get; set; }
            public string sdZip { get; set; }
            public string sdEmail { get; set; }
            public string buyerId { get; set; }
            public string sellerNick { get; set; }
            public string isReturnsign { get; set; }
            public string labelUrl { get; set; }
            public decimal insurance { get; set; }
            public string insuranceCur { get; set; }
            public string ccPayment { get; set; }
            public decimal ccCharge { get; set; }
            public string ccChargeCur { get; set; }
            public string extra1 { get; set; }
            public string extra2 { get; set; }
            public string extra3 { get; set; }
            public string extra4 { get; set; }
            public string extra5 { get; set; }
            /// <summary>
            /// Lines are InvoiceItem here, keeping the camelCase keys consistent down to each
            /// invoice entry.
            /// </summary>
            public List<InvoiceItem> invoice { get; set; }
        }
        #endregion
    }
}
