/*
 * Order submission result: the inherited common response fields plus BagCollectNo.
 */
namespace Garnevex.Logistics.Sdk.Common.Model.FourPXBig
{
    /// <summary>
    /// 下单响应
    /// </summary>
    public class FourPXBigResponseSubResult : ResponseInfoBase
    {
        public string BagCollectNo { get; set; }
    }
}
