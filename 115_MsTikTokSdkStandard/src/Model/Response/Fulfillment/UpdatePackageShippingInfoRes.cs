using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Fulfillment
{

    /// <summary>
    /// UpdatePackageShippingInfoRes
    /// 更改快递单成功
    /// </summary>
    public class UpdatePackageShippingInfoRes
    {
        //是否修改成功
        [JsonProperty("update_success")]
        public bool UpdateSuccess { get; set; }
        //返回修改失败的原因
        [JsonProperty("failed_reason")]
        public string FailedReason { get; set; }

    }
}
