/*
 * Builds the online-products branch. A root node matches every product that has an online id and
 * is not locally deleted, and one child per online status matches that status exactly. The root
 * and all its children use the changed list view. On a refresh, the node asks the user to confirm
 * and then starts a product download for the shop. The download is limited to the node's own
 * status, or left unfiltered for the root, and the running task is returned.
 */
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using System;
using System.Linq;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 基于线上产品状态搜索选项
    /// </summary>
    public class ProductOnlineStatusSearchItem : ProductSearchItem
    {
        private readonly TikTokOnlineStatus? _state;

        /// <summary>
        /// Only the public constructor adds the seven status children, so the children built
        /// through the private constructor have none.
        /// </summary>
        public ProductOnlineStatusSearchItem()
            : this(null)
        {
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.Draft));
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.Live));
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.Failed));
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.SellerDeactivated));
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.Pending));
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.PlatformDeactivated));
            this.ChildNodes.Add(new ProductOnlineStatusSearchItem(TikTokOnlineStatus.Freeze));
        }

        private ProductOnlineStatusSearchItem(TikTokOnlineStatus? state)
        {
            _state = state;
            this.View = ProductListView.Changed;
            Tag = ConvertToTag(state);
        }

        protected override bool SelfFilter(TikTokProductSimply product)
        {
            if (_state.HasValue)
            {
                // Each status child also passes through the root test by way of the parent chain
                // in Filter, so a deleted product with a matching status is still excluded there.
                return product.OnlineStatus == _state.Value;
            }
            return product.GetOnlineIdHasValue() && product.LocalState != TikTokLocalState.Delete;
        }

        public override bool CanRefreshDatas
        {
            get
            {
                return true;
            }
        }

        protected override GTATask LoadDatas(bool isRefresh)
        {
            if (isRefresh)
            {
                // A null answer means cancel and starts nothing. A yes or no answer is passed on
                // as a bool through a ToString/Parse round trip.
                var isUpdateLoc = UserInterfaceFactory.Message.ConfirmYesNoCancel(string.Format(Confirms.DownloadAssignStatusProduct, _state.HasValue ? _state.Value.GetDescription() : Keywords.All));
                if (isUpdateLoc != null)
                {
                    FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_DownloadALL);
                    // The root node passes null instead of a state array, while a status node
                    // passes a one-element array holding its own status.
                    TikTokOnlineStatus[] states = null;
                    if (_state.HasValue)
                    {
                        states = new TikTokOnlineStatus[] { _state.Value };
                    }
                    return ProductBLL.CreateInstance(this.CurrentShop).DownloadProduct(Boolean.Parse(isUpdateLoc.ToString()), states);
                }
            }
            // No task is returned for loads without refresh or after a cancelled confirmation.
            return null;
        }

        protected static string ConvertToTag(TikTokOnlineStatus? state)
        {
            if (state.HasValue)
            {
                return state.Value.GetDescription();
            }
            // A null state is the root node, which gets the general online-products tag.
            return Lang.OnlineProductSearchItemTag;
        }
    }
}
