/*
 * Decides whether customs declaration data is complete. HasValue accepts an entry only when both
 * names are non-blank and the weight, price and quantity are all above zero. JudgeHasCustoms
 * applies that test to every entry of the order's CustomsInfos, or, when that list is null, to the
 * CustomsInfo of each order detail.
 */
using JSON.GTA.ERP.Interface;
using System.Linq;

namespace JSON.GTA.ERP.Entity
{
    public static class CustomsInfoNewDtoEx
    {
        public static bool HasValue(this ICustomsInfoNewDto custom)
        {
            if (custom == null)
            {
                return false;
            }
            return !string.IsNullOrWhiteSpace(custom.NameCn)
                && !string.IsNullOrWhiteSpace(custom.NameEn)
                && custom.Weight > 0
                && custom.Price > 0
                && custom.Quantity > 0;
        }

        public static bool JudgeHasCustoms(this Interface.ICustomsRuleGenerateDto order)
        {
            if (order == null)
            {
                return false;
            }
            if (order.CustomsInfos == null)
            {
                // A single detail with a null CustomsInfo fails the whole order. An empty list
                // passes, because All returns true when there are no elements.
                return order.OrderDetails.All(d =>
                {
                    var info = d.CustomsInfo;
                    if (info == null)
                    {
                        return false;
                    }
                    return info.HasValue();
                });
            }
            return order.CustomsInfos.All(c =>
            {
                return c.HasValue();
            });
        }
    }
}
