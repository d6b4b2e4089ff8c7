/*
 * Request body holding an array of warehouse ids under warehouse_id_list; a list that is never set
 * stays null.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Logistics
{
    public class GetSubscribedDeliveryOptionsReq
    {
        /// <summary>
        /// 仓库ID
        /// </summary>
        [JsonProperty("warehouse_id_list")]
        public string[] WarehouseIdList { get; set; }
    }
}
