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
            if (Channels == null || Channels.Count == 0)
                return;
            var ways = new LogisticsHelper().Mapping(ShopType, Company,
                Source.Where(s => s.OldLogistics != null).Select(s => s.OldLogistics.ShippingWay).Distinct().ToArray(),
                Channels.Select(c => c.Name).ToArray(), true);
            if (ways == null)
                return;
            foreach (var order in Orders)
            {
                var way = Source.First(s => s.Number == order.Number).OldLogistics?.ShippingWay;
                string name;
                if (way != null && ways.TryGetValue(way, out name))
                    order.LogisticsWay = Channels.FirstOrDefault(c => c.Name == name) ?? order.LogisticsWay;
            }
        }
    }
}
