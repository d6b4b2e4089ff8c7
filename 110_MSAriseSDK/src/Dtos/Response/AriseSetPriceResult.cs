/*
 * Result of SetOnline in IAriseProductUpdate: the ids of products that succeeded and, for each
 * failure, an entry pairing the product id with an error code.
 */
namespace MS.Arise.SDK.Dtos.Response
{
    public class AriseSetStatusResult
    {
        /// <summary>
        /// 表示成功列表
        /// </summary>
        public long[] success_product_id_list
        {
            get;
            set;
        }
        /// <summary>
        /// product_id error_detail_list
        /// </summary>
        public ErrorDetail[] error_detail_list
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Here product_id is a string while the success list holds longs, so matching the two lists
    /// needs a conversion.
    /// </summary>
    public class ErrorDetail
    {
        /// <summary>
        /// product_id
        /// </summary>
        public string product_id
        {
            get;
            set;
        }
        /// <summary>
        /// error_code
        /// </summary>
        public string error_code
        {
            get;
            set;
        }
    }
}
