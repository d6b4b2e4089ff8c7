/*
 * Holds one numeric product ID read from the product_id key.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class MiraviaProductIdInfo
    {
        /// <summary>
        /// 产品编号
        /// </summary>
        public long product_id { get; set; }
    }
}
