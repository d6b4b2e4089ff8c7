/*
 * Converts TikTok SDK logistics responses into this project's types. A shipping-provider response
 * becomes an array of TikTokDeliveryService, and a warehouse-list response becomes a
 * WarehouseListRes through ToJsonData.
 */
using System.Collections.Generic;
using JSON.GTA.TikTok.Entity;
using Ms.TikTok.Sdk.Standard.Model.Response.Logistics;

namespace JSON.GTA.TikTok.API.Mapper;

public static class LogisticsMapper
{
    public static TikTokDeliveryService[] ToModel(this GetShippingProviderRes getShippingProviderRes)
    {
        // A null response gives null, while a response with no usable options gives an empty
        // array.
        if (getShippingProviderRes is null) return null;
        List<TikTokDeliveryService> models = new List<TikTokDeliveryService>();
        // Options are copied only when IsEmptyAndGreaterThanZero returns true; otherwise the array
        // stays empty. Each option's DeliveryOptionId is stored as DeliveryServiceId.
        if (getShippingProviderRes.DeliveryOptionList.IsEmptyAndGreaterThanZero())
        {
            foreach (var res in getShippingProviderRes.DeliveryOptionList)
            {
                models.Add(new TikTokDeliveryService()
                {
                    DeliveryServiceId = res.DeliveryOptionId, DeliveryOptionName = res.DeliveryOptionName
                });
            }
        }

        return models.ToArray();
    }

    public static WarehouseListRes ToModel(this GetWarehouseListRes getShippingProviderRes)
    {
        if (getShippingProviderRes is null) return null;
        // No fields are copied here; the result comes from ToJsonData followed by
        // ToJsonData<WarehouseListRes>.
        return getShippingProviderRes.ToJsonData().ToJsonData<WarehouseListRes>();
    }
}
