using System.Linq;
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

        /// <summary>
        /// The file a category's size charts are kept in: &lt;shop DB path&gt;/SizeChart/&lt;categoryId&gt;.json.
        /// </summary>
        public static string GetDataPath(OnlineShop shop, string categoryId)
        {
            var folder = System.IO.Path.Combine(shop.GetShopDBPath(), "SizeChart");
            System.IO.Directory.CreateDirectory(folder);
            return System.IO.Path.Combine(folder, categoryId + ".json");
        }

        /// <summary>
        /// The size charts kept in the file, the one of sizeChartId among them.
        /// </summary>
        public static ProductSizeChart[] GetDatas(string path, long sizeChartId)
        {
            var charts = Newtonsoft.Json.JsonConvert.DeserializeObject<ProductSizeChart[]>(System.IO.File.ReadAllText(path)) ?? new ProductSizeChart[0];
            if (sizeChartId > 0 && !charts.Any(c => c.SizeChartId == sizeChartId))
                charts = charts.Concat(new[] { new ProductSizeChart { SizeChartId = sizeChartId, Name = sizeChartId.ToString() } }).ToArray();
            return charts;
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
