/*
 * An immutable carrier channel whose six identifiers and names are all set once in the
 * constructor.
 */
namespace JSON.GTA.Logistics.WangJiOverseas
{
    public class WangjiChannel
    {
        public WangjiChannel(string id, string pkcode, string cnname, string shortName, string enname, string enShortName)
        {
            this.Id = id;
            this.PkCode = pkcode;
            this.CnName = cnname;
            this.ShortName = shortName;
            this.EnName = enname;
            this.EnShortName = enShortName;
        }

        public string Id { get; private set; }

        public string PkCode { get; private set; }

        /// <summary>
        /// ViewModels.MappingWays shows and matches channels by this CnName value.
        /// </summary>
        public string CnName { get; private set; }

        public string ShortName { get; private set; }

        public string EnName { get; private set; }

        public string EnShortName { get; private set; }
    }
}
