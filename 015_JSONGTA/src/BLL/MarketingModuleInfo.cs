using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A shop's marketing modules: blocks of products written into product descriptions, each in a
    /// container div whose id carries the module id. Shop types override the online and upload steps.
    /// </summary>
    public class MarketingModuleInfo
    {
        private const string ModuleIdPrefix = "marketing-module-";

        protected readonly OnlineShop _shop;
        protected readonly MarketingModuleDAL _marketingDal = new MarketingModuleDAL();

        public MarketingModuleInfo(OnlineShop shop)
        {
            _shop = shop;
        }

        public List<MarketingModuleNew> Modules { get; private set; }

        public List<MarketingModuleProductRelation> Relations { get; private set; }

        /// <summary>
        /// Reads the shop's modules from the local store.
        /// </summary>
        public void LoadNewData()
        {
            Modules = _marketingDal.GetModuleListNew(_shop.ShopId);
        }

        /// <summary>
        /// Reads which of the shop's products hold which module, with the state of their last update.
        /// </summary>
        public void LoadNewStyleDatas()
        {
            Relations = _marketingDal.GetProductRelationNew(_shop.ShopId);
        }

        public List<MarketingModuleNew> GetMarketingModuleNewList()
        {
            if (Modules == null) LoadNewData();
            return Modules;
        }

        /// <summary>
        /// Keeps a new or changed module of the shop; a new one gets the next module id.
        /// </summary>
        public bool SaveModuleNew(MarketingModuleNew module)
        {
            var modules = GetMarketingModuleNewList();
            if (module.MarketingID <= 0)
                module.MarketingID = modules.Count == 0 ? 1 : modules.Max(m => m.MarketingID) + 1;
            var saved = _marketingDal.SaveModuleNew(_shop.ShopId, module);
            LoadNewData();
            return saved;
        }

        public virtual bool DelOnlineProductMarketingModuleNew(MarketingModuleNew markting, MarketingModuleProductRelation productRelation, bool isMultilin = false)
        {
            return false;
        }

        public virtual void GetProductInfo(MarketingProductNew marketing, List<MarketingProductNew> marketings)
        {
        }

        public virtual void LoacalProductMarketingModuleNew(MarketingModuleNew markting, MarketingModuleProductRelation item, bool isDel)
        {
        }

        public virtual bool SyncOnlineProductNew(MarketingModuleNew markting, MarketingModuleProductRelation item, bool isMultilin)
        {
            return false;
        }

        /// <summary>
        /// Puts a picture where the shop can show it and returns its address; by default the address is kept.
        /// </summary>
        public virtual string UploadImage(string previewImage, string ModuleName, long? imageGroupId, bool isDel)
        {
            return previewImage;
        }

        public bool UpdateProductRelation(MarketingModuleProductRelation item)
        {
            return _marketingDal.UpdateProductRelationNew(item);
        }

        /// <summary>
        /// The module's HTML: its products four to a row, each with picture, title and prices. With
        /// replaceImageToken, local pictures are uploaded first; with isSyn, each product is read again
        /// from the shop and those no longer there are left out.
        /// </summary>
        public string CreateModuleHtmlNew(MarketingModuleNew module, bool replaceImageToken, bool isSyn)
        {
            var products = module.Products ?? new List<MarketingProductNew>();
            if (isSyn)
            {
                var missing = new List<MarketingProductNew>();
                foreach (var product in products)
                {
                    GetProductInfo(product, missing);
                }
                products = products.Except(missing).ToList();
            }
            var html = new StringBuilder();
            html.AppendFormat("<div style=\"margin:0px auto;\" id=\"{0}{1}\"><table style=\"width:100%;\"><tr>", ModuleIdPrefix, module.MarketingID);
            for (int i = 0; i < products.Count; i++)
            {
                var product = products[i];
                if (i > 0 && i % 4 == 0) html.Append("</tr><tr>");
                var image = product.ImageUrl;
                if (replaceImageToken && !string.IsNullOrWhiteSpace(image) && !image.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    image = product.ImageUrl = UploadImage(image, module.ModuleName, null, false);
                }
                html.AppendFormat("<td style=\"width:25%;text-align:center;\"><img src=\"{0}\" style=\"width:100%;\"/><p>{1}</p><p>",
                    WebUtility.HtmlEncode(image), WebUtility.HtmlEncode(product.Title));
                if (product.DiscountPrice.HasValue && product.DiscountPrice.Value < product.Price)
                {
                    html.AppendFormat("<del>{0:0.00}</del> {1:0.00} (-{2}%)", product.Price, product.DiscountPrice.Value, product.Discount);
                }
                else
                {
                    html.AppendFormat("{0:0.00}", product.Price);
                }
                html.Append("</p></td>");
            }
            html.Append("</tr></table></div>");
            return html.ToString();
        }

        /// <summary>
        /// The module id of a container node, or 0 when the node is no module.
        /// </summary>
        public long MatchingModuleIDNew(HtmlNode node)
        {
            var id = node.GetAttributeValue("id", string.Empty);
            long value;
            if (id.StartsWith(ModuleIdPrefix) && long.TryParse(id.Substring(ModuleIdPrefix.Length), out value)) return value;
            return 0;
        }

        /// <summary>
        /// The ids of all modules in a description, each once.
        /// </summary>
        public List<long> ReaderAllModuleIDNew(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html ?? string.Empty);
            var nodes = doc.DocumentNode.SelectNodes("//div[@id]");
            if (nodes == null) return new List<long>();
            return nodes.Select(MatchingModuleIDNew).Where(id => id != 0).Distinct().ToList();
        }

        /// <summary>
        /// Replaces the old module's containers in a description with the new module, or removes them
        /// when newModule is null. Item1 tells whether the old module was found.
        /// </summary>
        public Tuple<bool, string> ReplaceRemoveModule4(long? productId, string html, MarketingModuleNew oldModule, MarketingModuleNew newModule, bool isSyn)
        {
            if (string.IsNullOrWhiteSpace(html) || oldModule == null) return new Tuple<bool, string>(false, html);
            var doc = new HtmlDocument();
            doc.LoadHtml(html);
            var nodes = doc.DocumentNode.SelectNodes("//div[@id]")?.Where(n => MatchingModuleIDNew(n) == oldModule.MarketingID).ToList();
            if (nodes == null || nodes.Count == 0) return new Tuple<bool, string>(false, html);
            foreach (var node in nodes)
            {
                if (newModule == null)
                {
                    node.Remove();
                }
                else
                {
                    node.ParentNode.ReplaceChild(HtmlNode.CreateNode(CreateModuleHtmlNew(newModule, false, isSyn)), node);
                }
            }
            return new Tuple<bool, string>(true, doc.DocumentNode.InnerHtml);
        }
    }
}
