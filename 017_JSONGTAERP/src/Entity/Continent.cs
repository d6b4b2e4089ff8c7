/*
 * Groups Region lists by continent, with one list per continent plus OtherList. Each list is a
 * plain auto-property with no initializer, so it stays null until a caller assigns it; nothing
 * here fills or checks the lists.
 */
using System.Collections.Generic;

namespace JSON.GTA.ERP.Entity
{
    public class Continent
    {
        public List<Region> AsiaList
        {
            get;
            set;
        }

        public List<Region> EuropeList
        {
            get;
            set;
        }

        public List<Region> NorthAmericaList
        {
            get;
            set;
        }

        public List<Region> SouthAmericaList
        {
            get;
            set;
        }

        public List<Region> AfricaList
        {
            get;
            set;
        }

        public List<Region> OceaniaList
        {
            get;
            set;
        }

        public List<Region> AntarcticaList
        {
            get;
            set;
        }

        public List<Region> OtherList
        {
            get;
            set;
        }

    }
}
