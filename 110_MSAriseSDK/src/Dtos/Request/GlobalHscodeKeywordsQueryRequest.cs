/*
 * Input to IAriseGlobalCategory.QueryKeywords: a product title in key_words plus a channel code,
 * sent to get HS code predictions.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class GlobalHscodeKeywordsQueryRequest
    {
        /// <summary>
        /// 表示商品英文标题
        /// </summary>
        public string key_words
        {
            get;
            set;
        }
        /// <summary>
        /// 表示渠道编码，如ARISE
        /// </summary>
        public string channel
        {
            get;
            set;
        }
    }
}
