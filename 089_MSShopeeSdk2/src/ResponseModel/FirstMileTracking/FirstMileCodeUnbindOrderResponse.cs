namespace MS.Shopee.Sdk2.ResponseModel.FirstMileTracking
{
    using MS.Shopee.Sdk2.ResponseModel;
    using MS.Shopee.Sdk2.Model;

    /// <summary>
    /// Unbind result that reuses the bind response and adds no members.
    /// </summary>
    public class FirstMileCodeUnbindOrderResponse: FirstMileCodeBindOrderResponse
    {
    }
}
