/*
 * Holds a global item's pre-order days to ship as an int.
 */
namespace MS.Shopee.Sdk2.RequestModel.GlobalProduct
{
    public class GlobalPreOrder
    {
        public int days_to_ship { get; set; }
    }
}
