using System.Linq;

namespace JSON.GTA.Logistics.SyveDor
{
    partial class LogisticsOrdersViewModel
    {
        /// <summary>
        /// Lets the user map the shop's shipping ways to the carrier's channels, then gives each
        /// order the channel its way maps to.
        /// </summary>
        public void MappingWays()
        {
            new LogisticsHelper().MappingWays(ShopType, Company, Orders, o => Source.First(s => s.Number == o.Number), Channels, c => c.Name, (o, c) => o.LogisticsWay = c);
        }
    }
}
