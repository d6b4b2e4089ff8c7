using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A size chart of a category.
    /// </summary>
    public class ProductSizeChart
    {
        /// <summary>
        /// The size chart id kept for the product; the chart's name is looked up by the caller.
        /// </summary>
        public static long GetDataName(OnlineShop shop, long categoryId, long sizeChartId)
        {
            return sizeChartId;
        }

        public long SizeChartId { get; set; }

        public long CategoryId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Whether it is the category's default chart.
        /// </summary>
        public bool Default { get; set; }

        public string ModelName { get; set; }
    }
}
