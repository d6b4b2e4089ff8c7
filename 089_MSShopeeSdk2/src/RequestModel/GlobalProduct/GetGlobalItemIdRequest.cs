/*
 * Sends a shop id together with a long array of that shop's item ids.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GetGlobalItemIdRequest
    {
        public int shop_id { get; set; }
        public long[] item_id_list { get; set; }
    }
}
