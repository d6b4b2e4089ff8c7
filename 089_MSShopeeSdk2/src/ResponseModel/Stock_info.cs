namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// Stock of one location; stock_type 2 is the seller's own stock.
    /// </summary>
    public class Stock_info
    {
        public int stock_type { get; set; }
        public string stock_location_id { get; set; }
        public int current_stock { get; set; }
        public int normal_stock { get; set; }
        public int reserved_stock { get; set; }
    }

    /// <summary>
    /// Largest parcel a logistics channel takes.
    /// </summary>
    public class Item_max_dimension
    {
        public double height { get; set; }
        public double width { get; set; }
        public double length { get; set; }
        public string unit { get; set; }
    }
}
