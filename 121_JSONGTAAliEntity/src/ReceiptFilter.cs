/*
 * Holds the search terms for handover receipts: collection warehouse, transfer warehouse and free
 * text. The shop is for use in code and is left out of JSON.
 */
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity.SubmitRecord
{
    /// <summary>
    /// The search of handover receipts.
    /// </summary>
    public class ReceiptFilter
    {
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public CaiNiaoHandoverType LanShouWarehouse { get; set; }

        public string SearchValue { get; set; }

        public string TransferOfWarehouse { get; set; }
    }
}
