/*
 * Names the top-picks list to delete by its id.
 */
namespace MS.Shopee.Sdk2.RequestModel.Discount
{
    public class DeleteTopPicksRequest
    {
        public long top_picks_id { get; set; }
    }
}
