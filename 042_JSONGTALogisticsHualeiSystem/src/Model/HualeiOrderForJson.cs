/*
 * Carries one order as settable properties whose names go verbatim into the JSON that Serialize
 * produces. Renaming a property therefore changes the field the API receives. Only weight is a
 * number, and orderInvoiceParam holds the product entries; everything else is a string. Serialize
 * uses Json.NET's default settings, so unset properties are written as null rather than left out.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JSON.GTA.Model
{
    /// <summary>
    /// The order the carrier's createOrderApi takes as its JSON "param" field; names are the API's.
    /// </summary>
    public class HualeiOrderForJson
    {
        public string customer_id { get; set; }
        public string customer_userid { get; set; }
        public string product_id { get; set; }
        public string trade_type { get; set; }
        public string country { get; set; }
        /// <summary>
        /// Nullable, so an unset weight is written as null instead of 0.
        /// </summary>
        public double? weight { get; set; }
        public string consignee_name { get; set; }
        public string consignee_address { get; set; }
        public string consignee_city { get; set; }
        public string consignee_state { get; set; }
        public string consignee_postcode { get; set; }
        public string consignee_mobile { get; set; }
        public string consignee_telephone { get; set; }
        public string consignee_email { get; set; }
        public string consignee_taxno { get; set; }
        public string shipper_taxnotype { get; set; }
        public string shipper_taxno { get; set; }
        public string order_customerinvoicecode { get; set; }
        public string order_serveinvoicecode { get; set; }
        public string order_returnsign { get; set; }
        public string order_salerecordnumber { get; set; }
        public string order_insurance { get; set; }
        public string order_transactionurl { get; set; }
        /// <summary>
        /// Written inline as a JSON array of product objects; an unset list is written as null.
        /// </summary>
        public List<HualeiOrderProductForJson> orderInvoiceParam { get; set; }

        /// <summary>
        /// Default settings mean no renaming and no indentation, with nulls included.
        /// </summary>
        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
