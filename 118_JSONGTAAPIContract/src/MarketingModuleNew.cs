using System.Collections.Generic;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A shop's marketing module: a named block of products that is put into product descriptions.
    /// </summary>
    public class MarketingModuleNew
    {
        public long MarketingID { get; set; }

        public string ModuleName { get; set; }

        public List<MarketingProductNew> Products { get; set; } = new List<MarketingProductNew>();
    }
}
