/*
 * Filters products by their online status on the platform and lets the user download products of
 * that status. The public constructor builds the all-online node with five status children. Those
 * children come from the private constructor, which adds no children of its own.
 */
using System;
using System.Windows;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Lazada.BLL
{
    internal class ProductOnlineStatusSearchItem : ProductSearchItem
    {
        private readonly ProductOnlineStatus? _state;

        public ProductOnlineStatusSearchItem()
            : this(null)
        {
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.Pass));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.Delete));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.NotPass));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.OffShelf));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.WaitPublish));
        }
        private ProductOnlineStatusSearchItem(ProductOnlineStatus? state)
        {
            _state = state;
            Tag = ConvertToTag(state);
        }
        protected override bool SelfFilter(LazadaProductSimply product)
        {
           

            // The all-online node accepts products that have a ProductId and are not collected. A
            // status child matches on OnlineStatus, after its parent's test through the base
            // Filter.
            if (_state == null)
            {
                return product.ProductId != null&&product.LocalStatus!=ProductLocalStatus.Collect;
            }
            else
            {

                return product.OnlineStatus == _state.Value;
            }
        }
        public override bool CanRefreshDatas
        {
            get
            {
                return _state == null || _state != ProductOnlineStatus.Pass || _state != ProductOnlineStatus.NotPass || _state != ProductOnlineStatus.OffShelf || _state != ProductOnlineStatus.Delete||(_state!=ProductOnlineStatus.WaitPublish);
            }
        }
        protected override GTATask LoadDatas(bool isRefresh)
        {
            if (isRefresh)
            {
                //弹出对话框
                bool? isloadDetial = MessageBoxHelper.ConfirmYesNoCancel(string.Format(Confirms.DownloadAssignStatusProduct, _state == null ? Keywords.All : DisplayHelper.GetDisplayName((ProductOnlineStatus)_state)), null);
                // Cancel yields null and starts nothing. Yes or No becomes a bool passed as
                // DownloadProduct's first argument, together with this node's status. The returned
                // task becomes the node's Task through the Refresh command.
                if (isloadDetial != null)
                {
                    FunctionRecord.Current.Record(GtaFunctions.RefreshAndDownloadLineProduct, null);
                    return ProductBLL.CreateInstance(CurrentShop).DownloadProduct(Boolean.Parse(isloadDetial.ToString()), _state);
                   
                }
            }
            return null;
        }
        protected static string ConvertToTag(ProductOnlineStatus? state)
        {
            // The all-online node shows a fixed tag; status children show the status's display
            // name.
            return state == null ? Lang.OnlineProductSearchItemTag : DisplayHelper.GetDisplayName(state.Value);
        }
    }
}
