/*
 * Bundles several order numbers under one shared pickup address for a single submission.
 */
namespace Garnevex.Logistics.Sdk.Common.Model.FourPXBig
{
    /// <summary>
    /// 下单请求体
    /// </summary>
    public class FourPXBigRequestSubData
    {
        public string[] OrderList { get; set; }

        public AddressInfo PickupAddress { get; set; }
    }
}
