/*
 * Summary row for one product in a list page: id, title, leaf category, total stock, min and max
 * price in currency_code, image URLs held in one string, and nullable create and modify times.
 */
using System;

namespace MS.Miravia.SDK.Product
{
    public class MiraviaProductPageListInfo
    {
        public DateTime? modified_time { get; set; }
        public long product_id { get; set; }
        public int total_stocks { get; set; }
        public double product_min_price { get; set; }
        public string image_urls { get; set; }
        public DateTime? created_time { get; set; }
        public double product_max_price { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        public long leaf_category_id { get; set; }
        public string currency_code { get; set; }
    }
}
