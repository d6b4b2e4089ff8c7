/*
 * Response with one flag telling whether a size chart is supported.
 */
namespace MS.Shopee.Sdk2.ResponseModel.GlobalProduct
{
    public class SupportSizeChartResponseModel
    {
        public bool support_size_chart { get; set; }
    }
}
