using System;

namespace JSON.GTA.Logistics.TELBEDEX
{
    /// <summary>
    /// A delivery place the carrier offers in a city.
    /// </summary>
    public class Place
    {
        public int DeliveryId { get; set; }

        public DateTime DeliveryDate { get; set; }

        public int PlaceID { get; set; }

        public string PlaceName { get; set; }

        public string Address { get; set; }

        public string Schedule { get; set; }

        public string CityId { get; set; }

        public string Display
        {
            get { return PlaceName + " " + Address; }
        }
    }

    /// <summary>
    /// A name and the value it stands for.
    /// </summary>
    public class Map
    {
        public Map(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }
}
