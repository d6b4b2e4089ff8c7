/*
 * Offers a two-choice combo for the product's delivery type. The items are the display names of
 * DeliverySelfType.platform and seller, and a chosen name is matched back to its enum value and
 * written to DeliverySelf. GetValue returns null, so the product's current value is not read into
 * the combo, and no refresh list is supplied.
 */
using JSON.GTA.Arise.Entity;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 产品-是国际物流
    /// </summary>
    class ProductLogisticsModel : ComboModelBase<String>
    {
        public override string Category { get; set; } = ("基本信息");

        public ProductLogisticsModel() { }

        public override string Title {
            get { return "物流服务"; }
        }

        protected override String GetValue(AriseProduct product)
        {
            return null;
        }

        protected override void SetValue(ref AriseProduct product, String value)
        {
            // A value matching neither display name, null included, leaves DeliverySelf unchanged.
            if (value == DisplayHelper.GetDisplayName(DeliverySelfType.platform))
            {
                product.DeliverySelf = DeliverySelfType.platform;
            }
            else if (value == DisplayHelper.GetDisplayName(DeliverySelfType.seller))
            {
                product.DeliverySelf = DeliverySelfType.seller;
            }
            
        }
        protected override Func<String, String, bool> CreateCompareMethod()
        {
            // Plain string equality, so two nulls compare as equal.
            return delegate(String obj1, String obj2)
            {
                return obj1 == obj2;
            };
        }

        protected override Func<IEnumerable<String>> CreateReadItemsMethod()
        {
            return delegate()
            {
                // The order of these adds sets the item order: platform first, then seller.
                IList<String> items = new List<String>();
                items.Add(DisplayHelper.GetDisplayName(DeliverySelfType.platform));
                items.Add(DisplayHelper.GetDisplayName(DeliverySelfType.seller));
                return items;
            };
        }

        protected override Func<IEnumerable<String>> CreateRefreshItemsMethod()
        {
            return null;
        }

    }
}
