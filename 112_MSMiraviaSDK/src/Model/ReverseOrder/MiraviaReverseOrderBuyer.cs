/*
 * Identifies the buyer of a reverse order line by user id.
 */
namespace MS.Miravia.SDK.Model.ReverseOrder
{
    public class MiraviaReverseOrderBuyer
    {
        public long user_id { get; set; }
    }
}
