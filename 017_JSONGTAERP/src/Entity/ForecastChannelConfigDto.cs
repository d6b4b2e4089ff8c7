/*
 * Identifies a forecast logistics record by id, together with its logistics identity string and
 * provider id.
 */
namespace JSON.GTA.ERP.Entity
{
    public class ForecastChannelConfigDto
    {
        public int LogisticsForecastId { get; set; }

        public string LogisticsIdentity { get; set; }
         
        public int LogisticsProviderId { get; set; }
    }
}
