/*
 * Limits for global items: price, stock, name length, image count, description length, and tier
 * variation name and option lengths, plus a text_length_multiplier. Each limit is its own class
 * holding a min_limit and max_limit pair. Price bounds are doubles, and every other bound is an
 * int. The seven limit classes share the same two-field shape but are separate types, so one
 * cannot be passed where another is expected.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class GetGlobalItemLimitResponseModel
    {
        public Price_limit price_limit { get; set; }
        public Stock_limit stock_limit { get; set; }
        public Global_item_name_length_limit global_item_name_length_limit { get; set; }
        public Global_item_image_count_limit global_item_image_count_limit { get; set; }
        public Global_item_description_length_limit global_item_description_length_limit { get; set; }
        public Tier_variation_name_length_limit tier_variation_name_length_limit { get; set; }
        public Tier_variation_option_length_limit tier_variation_option_length_limit { get; set; }
        /// <summary>
        /// A float, the only single-precision value in these models; this class does not define how
        /// it combines with the length limits.
        /// </summary>
        public float text_length_multiplier { get; set; }
    }

    public class Price_limit
    {
        public double min_limit { get; set; }
        public double max_limit { get; set; }
    }

    public class Stock_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }

    public class Global_item_name_length_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }

    public class Global_item_image_count_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }

    public class Global_item_description_length_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }

    public class Tier_variation_name_length_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }

    public class Tier_variation_option_length_limit
    {
        public int min_limit { get; set; }
        public int max_limit { get; set; }
    }
}
