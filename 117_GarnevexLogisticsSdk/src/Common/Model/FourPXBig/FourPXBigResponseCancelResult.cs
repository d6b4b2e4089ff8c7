namespace Garnevex.Logistics.Sdk.Common.Model.FourPXBig
{
    /// <summary>
    /// 取消订单响应
    /// </summary>
    public class FourPXBigResponseCancelResult : ResponseInfoBase
    {
    }
}
