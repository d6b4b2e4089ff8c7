/*
 * Defines one local-state node of the product search tree. Each SearchLocalType sets a tag, a
 * local status to compare against and, for some types, a list view, and SelfFilter decides whether
 * a product belongs to the node. ToBeAnnounced is a parent node that creates LocalAdd, Changed and
 * PublishFail children. When the stored state is Normal, filtering follows per-type rules;
 * otherwise a product matches when its LocalStatus equals the stored state. Data refresh is turned
 * off for these nodes.
 */
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.API;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using Newtonsoft.Json;
using JSON.GTA.Utilities;
using JSON.GTA.CaptureData;


namespace JSON.GTA.Shopee.BLL
{
    internal class ProductLocalStateSearchItem : ProductSearchItem
    {
        public override bool CanRefreshDatas
        {
            get { return false; }
        }

        public SearchLocalType ItemType { get; private set; }


        /// <summary>
        /// The status that SelfFilter compares against. Normal switches SelfFilter to per-type
        /// rules.
        /// </summary>
        private ProductLocalStatus? _localState;

        public ProductLocalStateSearchItem(SearchLocalType type) 
        {
            this.ItemType = type;
            
            switch (type)
            {
                case SearchLocalType.ToBeAnnounced: //所有待发布
                    this.Tag = Lang.ToBeAnnouncedProductSearchItemTag;
                    this._localState = ProductLocalStatus.Normal;
                    // The children cover the parts of the parent's filter: unpublished drafts,
                    // changed products and failed publishes.
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.LocalAdd));
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Changed));
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.PublishFail));
                    break;
                case SearchLocalType.LocalAdd: //已存草稿
                    this.Tag = Lang.LocalAddProductSearchItemTag;
                    this._localState = ProductLocalStatus.Normal;
                    break;
                case SearchLocalType.Changed: //已被改动

                    this.Tag = Lang.ModifiedProductSearchItemTag;
                    this._localState = ProductLocalStatus.Changed;
                    this.View = ProductListView.Changed;

                    break;
                case SearchLocalType.Draft: //草稿箱，shopee（隐藏的商品）

                    this.Tag = Lang.DraftProductSearchItemTag;
                    this._localState = ProductLocalStatus.Draft;
                    this.View = ProductListView.Default;
                    break;
                case SearchLocalType.PublishFail: //发布失败

                    this.Tag = Lang.PublicFailProductSearchItemTag;
                    this._localState = ProductLocalStatus.PublishFail;
                    this.View = ProductListView.PublicFail;
                    break;
                // Collect matches the collected state; OfflinePublish leaves _localState null, so
                // SelfFilter takes the equality branch and compares against null.
                case SearchLocalType.Collect://采集的商品

                    this.Tag = "采集箱";
                    this._localState = ProductLocalStatus.GrnCollected;

                    break;

                case SearchLocalType.OfflinePublish://定时发布的商品

                    this.Tag = Lang.TimerPush;
                    
                    break;

                // Unknown types get an empty tag and Normal, so SelfFilter reaches the inner
                // default and matches no product.
                default: this.Tag = string.Empty;
                    this._localState = ProductLocalStatus.Normal;
                    break;
            }
        }

        protected override bool SelfFilter(ShopeeProductSimply product)
        {
            if (this._localState == ProductLocalStatus.Normal)
            {
                switch (this.ItemType)
                {
                    case SearchLocalType.ToBeAnnounced:
                        // Matches failed or changed products, or products never published (no
                        // ProductId) that are neither Draft nor GrnCollected. Example: no
                        // ProductId with Normal status matches, but a ProductId with Normal status
                        // does not.
                        return product.LocalStatus == ProductLocalStatus.PublishFail || product.LocalStatus == ProductLocalStatus.Changed
                            || (!product.ProductId.HasValue && product.LocalStatus != ProductLocalStatus.Draft && product.LocalStatus != ProductLocalStatus.GrnCollected);

                    case SearchLocalType.LocalAdd:
                        // The same never-published rule, but it also excludes PublishFail, so
                        // failed publishes appear only under the PublishFail child.
                        return (!product.ProductId.HasValue && product.LocalStatus != ProductLocalStatus.Draft && product.LocalStatus != ProductLocalStatus.GrnCollected && product.LocalStatus != ProductLocalStatus.PublishFail);
                    default: return false;
                }
            }
            else
            {
                // Covers Changed, Draft, PublishFail, Collect and OfflinePublish with a plain
                // status comparison.
                return product.LocalStatus == this._localState;
            }
        }
    }
}
