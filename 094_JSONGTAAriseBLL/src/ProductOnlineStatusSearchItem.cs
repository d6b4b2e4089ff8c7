/*
 * Builds the online-products branch. Its parameterless root matches products that have a ProductId
 * and are not locally deleted, and its constructor adds four children for the auditing, onSelling,
 * inactive and Unknown statuses. Children filter through their parent, so a child matches only
 * online products with its exact status. A refresh asks the user to confirm, then starts a
 * download task for that node's status, or for every status when run from the root.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Arise.BLL
{
    internal class ProductOnlineStatusSearchItem : ProductSearchItem
    {
        /// <summary>
        /// Null on the root node, which filters and downloads without a status restriction.
        /// </summary>
        private readonly ProductOnlineStatus? _state;
        public ProductOnlineStatusSearchItem()
            : this(null)
        {
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.auditing));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.onSelling));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.inactive));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.Unknown));
        }
        private ProductOnlineStatusSearchItem(ProductOnlineStatus? state)
        {
            _state = state;
            Tag = ConvertToTag(state);
        }
        protected override bool SelfFilter(AriseProductSimply product)
        {
            if (_state != null)
                return product.ProductStatus == _state.Value;
            return product.ProductId.HasValue && product.LocalStatu != ProductLocalStatus.Delete;
        }

        public override bool CanRefreshDatas
        {
            get
            {
                return _state == null || _state != ProductOnlineStatus.auditing || _state != ProductOnlineStatus.onSelling || _state != ProductOnlineStatus.inactive || _state != ProductOnlineStatus.Unknown;
            }
        }

        protected override GTATask LoadDatas(bool isRefresh)
        {
            // Only a refresh prompts the user. A non-refresh load, or a null answer, returns no
            // task.
            if (isRefresh)
            {
                var answer = MessageBoxHelper.ConfirmYesNoCancel(string.Format(Confirms.DownloadAssignStatusProduct, _state == null ? Keywords.All : _state.Value.GetDisplayName()));
                if (answer != null)
                {
                    // Usage is recorded only when a download is actually started. The non-null
                    // answer is turned into a bool through its string form and passed to
                    // DownloadProduct along with the node's status.
                    FunctionRecord.Current.Record(GtaFunctions.Refresh);
                    return ProductBLL.CreateInstance(CurrentShop).DownloadProduct(bool.Parse(answer.ToString()), _state);
                }
            }
            return null;
        }

        /// <summary>
        /// Falls back to the generic online-products label for the null root state.
        /// </summary>
        protected static string ConvertToTag(ProductOnlineStatus? state)
        {
            if (state != null)
                return state.Value.GetDisplayName();
            return Lang.OnlineProductSearchItemTag;
        }
    }
}
