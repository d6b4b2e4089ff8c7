using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// Cached per shop: one instance is kept and replaced when a different ShopId is requested.
    /// </summary>
    public class MarketingModuleBLL : MarketingModuleInfo
    {
        private static MarketingModuleBLL _instances;

        private MarketingModuleBLL(OnlineShop shop) : base(shop)
        {

        }

        public static MarketingModuleBLL CreateInstances(OnlineShop shop)
        {
            // Requesting shop B after shop A discards A's instance, so a later request for A
            // builds a new one.
            var instance = _instances;
            if (instance == null || shop.ShopId != instance._shop.ShopId)
            {
                instance = new MarketingModuleBLL(shop);
                _instances = instance;
            }
            return instance;
        }

        /// <summary>
        /// A description without the platform's detail-module widgets (kse:widget), which name modules
        /// of the shop the product comes from.
        /// </summary>
        public string ReaderAllConten(string html)
        {
            return string.IsNullOrEmpty(html) ? html : Regex.Replace(html, @"<kse:widget[^\/>]*(\/>|>.*?<\/kse:widget>)", string.Empty, RegexOptions.Singleline);
        }

        /// <summary>
        /// A description without the containers of this program's marketing modules, which belong to
        /// the shop that made them.
        /// </summary>
        public string ReaderAllContenNew(string html)
        {
            if (string.IsNullOrWhiteSpace(html))
            {
                return html;
            }
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var nodes = doc.DocumentNode.SelectNodes("//div[@id]")?.Where(n => MatchingModuleIDNew(n) != 0).ToList();
            if (nodes == null || nodes.Count == 0)
            {
                return html;
            }
            nodes.ForEach(n => n.Remove());
            return doc.DocumentNode.InnerHtml;
        }
    }
}
