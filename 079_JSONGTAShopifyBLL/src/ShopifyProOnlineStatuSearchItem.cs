/*
 * Builds the online-products branch of the search tree: the public constructor makes a parent node
 * with no state and adds Active and Hidden children made by the private constructor. The parent
 * accepts products that have a ProductId and are not locally deleted, each child narrows that to
 * one online status, and only the parent can start a download through LoadDatas.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopify.BLL
{
    class ShopifyProOnlineStatuSearchItem : ProductSearchItem
    {
        private readonly ShopifyProOnlineStatu? _state;

        public ShopifyProOnlineStatuSearchItem()
            : this(null)
        {
            ChildNodes.Add(new ShopifyProOnlineStatuSearchItem(ShopifyProOnlineStatu.Active));
            ChildNodes.Add(new ShopifyProOnlineStatuSearchItem(ShopifyProOnlineStatu.Hidden));
        }

        private ShopifyProOnlineStatuSearchItem(ShopifyProOnlineStatu? state)
        {

            _state = state;
            Tag = ConvertToTag(state);
        }


        protected override bool SelfFilter(ShopifyProductSimply product)
        {
            if (_state.HasValue)
            {
                return product.OnlineStatus == _state.Value;
            }
            else
            {
                return product.ProductId.HasValue && product.LocalStatus != ProductLocalStatus.Delete;
            }
        }



        public override bool CanRefreshDatas
        {
            // True for the parent node and false for the Active and Hidden children, so Refresh is
            // disabled on them.
            get { return !_state.HasValue || (_state.Value != ShopifyProOnlineStatu.Hidden && _state.Value != ShopifyProOnlineStatu.Active); }
        }

        protected override GTATask LoadDatas(bool isRefresh)
        {
            if (isRefresh)
            {
                var answer = MessageBoxHelper.ConfirmYesNoCancel(string.Format(Confirms.DownloadAssignStatusProduct, (_state.HasValue ? DisplayHelper.GetDisplayName(_state.Value) : Keywords.All)));
                // With no value, nothing is recorded or downloaded and null is returned; otherwise
                // the answer's text is parsed with bool.Parse and passed to DownloadProduct.
                if (answer.HasValue)
                {
                    FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_DownloadProducts);
                    return ProductBLL.CreateInstance(CurrentShop).DownloadProduct(bool.Parse(answer.ToString()));
                }
            
            }
            return null;
        }

        protected static string ConvertToTag(ShopifyProOnlineStatu? state)
        {
            return state.HasValue ? DisplayHelper.GetDisplayName(state.Value) : Lang.OnlineProductSearchItemTag;
        }

    }
}
