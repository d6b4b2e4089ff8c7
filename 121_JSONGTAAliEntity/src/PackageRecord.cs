/*
 * Holds one package line of a handover receipt: its tracking and order numbers, collection
 * warehouse, big- and small-package states, exception code, count and weight.
 */
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A package of a handover receipt.
    /// </summary>
    public class PackageRecord
    {
        /// <summary>
        /// The shop is kept for use in code only and is left out when the record is turned into
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public Exceptioncodes ExceptionCode { get; set; }

        public string LPLNumber { get; set; }

        public CaiNiaoHandoverType LanShouWarehouse { get; set; }

        public CaiNiaoHandoverBigPackState MaxState { get; set; }

        public CaiNiaoHandoverSmallPackState MinState { get; set; }

        public int Number { get; set; }

        public string OrderNumber { get; set; }

        public int PackageRecordId { get; set; }

        public string PackagerID { get; set; }

        public string TransferOfWarehouse { get; set; }

        public double Weight { get; set; }
    }
}
