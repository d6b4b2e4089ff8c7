/*
 * Fetches the shop's shipping providers and warehouse list through the SDK logistics client. Each
 * SDK method is passed to ExcuteHelper.Excute, and the returned data is mapped with
 * LogisticsMapper.
 */
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API.Common;
using JSON.GTA.TikTok.API.Mapper;
using JSON.GTA.TikTok.Entity;
using Ms.TikTok.Sdk.Standard;

namespace JSON.GTA.TikTok.API 
{
    public class LogisticsApi
    {
        LogisticsAPI _logisticsApi;
        public OnlineShop CurrentShop { get; }
        public LogisticsApi(OnlineShop shop) 
        {
            CurrentShop = shop;
        }

        public TikTokDeliveryService[] GetShippingProvider() 
        {
            _logisticsApi = SdkTikTokLogin.CreateTikTokProduct<LogisticsAPI>(CurrentShop);
            var response = ExcuteHelper.Excute(_logisticsApi.GetShippingProvider, "获取商店的运输提供商的信息", CurrentShop);
            // Either a null response or a null Data gives null, so callers must treat null as "no
            // result" rather than expect an empty array.
            if (response == null)
                return null;
            var model = response.Data;
            if (model == null)
                return null;
            return LogisticsMapper.ToModel(model);
        }

        /// <summary>
        /// Uses the same null handling as GetShippingProvider and returns the mapped warehouse
        /// model.
        /// </summary>
        public WarehouseListRes GetWarehouseList()
        {
            _logisticsApi = SdkTikTokLogin.CreateTikTokProduct<LogisticsAPI>(CurrentShop);
            var response = ExcuteHelper.Excute(_logisticsApi.GetWarehouseList, "获取仓库", CurrentShop);
            if (response == null)
                return null;
            var model = response.Data;
            if (model == null)
                return null;
            return LogisticsMapper.ToModel(model);
        }
    }
}
