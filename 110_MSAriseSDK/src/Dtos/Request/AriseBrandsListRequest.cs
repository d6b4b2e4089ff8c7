/*
 * Parameters for listing brands under a category, taken by IAriseCategory.QueryBrands.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseBrandsListRequest
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public long channel_seller_id
        {
            get;
            set;
        }
        /// <summary>
        /// 渠道
        /// </summary>
        public string channel
        {
            get;
            set;
        }
        /// <summary>
        /// 语言
        /// </summary>
        public string locale
        {
            get;
            set;
        }
        /// <summary>
        /// 品类ID
        /// </summary>
        public long? category_id
        {
            // Nullable, so leaving it unset can be told apart from setting category 0.
            get;
            set;
        }
    }
}
