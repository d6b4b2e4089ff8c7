/*
 * Response carrying the id of the top-picks collection that was deleted.
 */
namespace MS.Shopee.Sdk2.ResponseModel.Discount
{
    public class DeleteTopPicksResponse
    {
        public long top_picks_id { get; set; }
    }
}
