/*
 * Choice model for a product's online status, built on ComboModelBase. It writes the chosen status
 * into RackStatus and compares values with ==. Both the read and the refresh item lists return
 * OnListing followed by UnListed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    internal class ProductOnlineStatusModel:ComboModelBase<ProductOnlineStatus>
    {
        public override string Title
        {
            get { return "线上状态"; }
        }

        protected override ProductOnlineStatus GetValue(ShopyyProduct product)
        {
            return ProductOnlineStatus.UnListed;
        }

        protected override void SetValue(ref ShopyyProduct product, ProductOnlineStatus value)
        {
            product.RackStatus = value;
        }

        /// <summary>
        /// Equality is plain enum comparison, so two statuses match only when they hold the same
        /// value.
        /// </summary>
        protected override Func<ProductOnlineStatus,ProductOnlineStatus, bool> CreateCompareMethod()
        {
            return (obj1,obj2) =>
                {
                    return obj1 == obj2;
                };
        }

        protected override Func<IEnumerable<ProductOnlineStatus>> CreateReadItemsMethod()
        {
            return () =>
                {
                    // Item order is OnListing first, then UnListed, and any index-based selection
                    // relies on that order.
                    return ProductOnlineStatus.OnListing.ToSingleEnumerable().Concat(ProductOnlineStatus.UnListed.ToSingleEnumerable());
                };
        }

        protected override Func<IEnumerable<ProductOnlineStatus>> CreateRefreshItemsMethod()
        {
            return () =>
            {
                // Refreshing yields the same two statuses, in the same order, as the initial read.
                return ProductOnlineStatus.OnListing.ToSingleEnumerable().Concat(ProductOnlineStatus.UnListed.ToSingleEnumerable());
            };
        }
    }
}
