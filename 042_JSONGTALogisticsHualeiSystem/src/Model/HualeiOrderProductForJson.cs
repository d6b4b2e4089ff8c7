/*
 * Holds one goods line of a Hualei order as plain settable properties, whose lower-case names are
 * the keys it is written under by a default JSON serializer.
 */
namespace JSON.GTA.Model
{
    /// <summary>
    /// One customs line of a <see cref="HualeiOrderForJson"/>.
    /// </summary>
    public class HualeiOrderProductForJson
    {
        /// <summary>
        /// Nullable, so an amount or weight can be left unset rather than given as zero.
        /// </summary>
        public double? invoice_amount { get; set; }
        public int invoice_pcs { get; set; }
        public string invoice_title { get; set; }
        public double? invoice_weight { get; set; }
        public string sku { get; set; }
        public string sku_code { get; set; }
        public string hs_code { get; set; }
        public string invoice_purpose { get; set; }
        public string invoice_material { get; set; }
    }
}
