/*
 * Turns an AliExpress promotion-list response into an array of MarketingPromotion entities bound
 * to the given shop. Each target's fields are copied, its four date fields are converted, and its
 * type and status codes are converted.
 */
using JSON.GTA.Ali.Entity;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Linq;

namespace JSON.GTA.Ali.API
{
    public static class MarketingMapping
    {
        public static MarketingPromotion[] Mapping(this AliexpressMarketingPromotionlistResponse response, JSON.GTA.Entity.OnlineShop shop)
        {
            // A null response, a null list or an empty list all yield an empty array rather than
            // null, so callers can iterate the result without a check.
            if (response?.TargetList?.Any() == true)
            {
                // Type and status go through ToEmun with PromotionType.SingleMinus and
                // PromotionStatus.Void passed alongside the raw values.
                return response.TargetList.Select(t => new MarketingPromotion(shop)
                {
                    ApplyScene = t.ApplyScene,
                    AttractEndDate = t.AttractEndDate.ToDateTime(),
                    AttractStartDate = t.AttractStartDate.ToDateTime(),
                    CreatorLoginId = t.CreatorLoginId,
                    Description = t.Description,
                    DisplayName = t.DisplayName,
                    MarketingType = t.Type.ToEmun(PromotionType.SingleMinus),
                    PayTimeLimit = t.PayTimeLimit,
                    PromMode = t.PromMode,
                    PromotionId = t.PromotionId,
                    PromRule = t.PromRule,
                    ReleaseEndDate = t.ReleaseEndDate.ToDateTime(),
                    ReleaseStartDate = t.ReleaseStartDate.ToDateTime(),
                    Status = t.Status.ToEmun(PromotionStatus.Void),
                    StockChannelId = t.StockChannelId
                }).ToArray();
            }
            else
            {
                return new MarketingPromotion[0];
            }
        }
    }
}
