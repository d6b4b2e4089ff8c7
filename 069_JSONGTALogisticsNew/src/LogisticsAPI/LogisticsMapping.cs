using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.LogisticsNew.LogisticsAPI
{
    /// <summary>
    /// 海外仓物流映射转换
    /// </summary>
    public static class LogisticsMapping
    {

        /// <summary>
        /// 获取卖家地址信息
        /// </summary>
        public static JSON.GTA.Entity.Warehouse.WarehouseAddressInfo Mapping(this QimenCloud.Api.sceneqimen.Response.AliexpressLogisticsGetlogisticsselleraddressesResponse reponse)
        {
            // Each list stays null when its source list is missing; an empty source list gives an
            // empty sequence, not null, so it does not trigger the error below.
            var picksAddress = reponse?.PickupSellerAddressList?.Select(AddressConverter);
            var refundAddress = reponse?.RefundSellerAddressList?.Select(AddressConverter);
            var sendAddress = reponse?.SenderSellerAddressList?.Select(AddressConverter);
            var error = default(string);
            // One missing list is enough to set the error, but the record is still built and
            // returned with whatever lists were present.
            if (picksAddress == null || refundAddress == null || sendAddress == null)
            {
                error = "请到速卖通后台配置好发件、揽收和退货地址，然后再重新提交线上发货！\r\n错误代码：-18;";
            }
            // The address sequences are only materialised here by ToArray, so AddressConverter
            // runs at this point, not where Select was called.
            var info = new Entity.Warehouse.WarehouseAddressInfo
            {
                PickUpAddress = picksAddress?.ToArray(),
                RefundAddress = refundAddress?.ToArray(),
                SenderAddreaa = sendAddress?.ToArray(),
                Error = error
            };
            return info;
            
        }

        /// <summary>
        /// 转换为系统用地址
        /// </summary>
        private static Entity.Warehouse.Address AddressConverter(QimenCloud.Api.sceneqimen.Response.AliexpressLogisticsGetlogisticsselleraddressesResponse.AeopWlDeclareAddressDTODomain address)
        {
            // StreetAddress joins Street and StreetAddress with a space, so an empty Street leaves
            // a leading space.
            return new Entity.Warehouse.Address
            {
                AddressId = address.AddressId,
                City = address.City,
                Country = address.Country,
                County = address.County,
                Email = address.Email,
                Fax = address.Fax,
                Mobile = address.Mobile,
                Name = address.Name,
                Phone = address.Phone,
                Postcode = address.Postcode,
                Province = address.Province,
                IsDefault = address.IsDefault > 0,
                StreetAddress = address.Street + " " + address.StreetAddress,
                TrademanageId = address.TrademanageId
            };
        }
        /// <summary>
        /// Returns null, not an empty list, when the response, result, data or courier list is
        /// missing or empty.
        /// </summary>
        public static List<Entity.AliWarehouse.LogisticsCarrierModel> Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.CainiaoGlobalLogisticsCarrierQuerylistResponse reponse)
        {
            if(reponse?.Result?.Data?.CourierList?.Any() == true)
            {
                return reponse?.Result?.Data?.CourierList?.Select(s => new Entity.AliWarehouse.LogisticsCarrierModel()
                {
                    CourierCode = s.CourierCode,
                    CourierName = s.CourierName
                })?.ToList();
            }
            return null;
        }
#if QIMEN_ONLINE_SERVICE_LIST // Left out of the build: nothing calls this overload, and the gateway stand-in has no such response.
        /// <summary>
        /// An empty or missing result list is treated as failure and throws AliApiException instead
        /// of returning an empty list.
        /// </summary>
        public static IList<Entity.Warehouse.OnlineLogisticsService> Mapping(this QimenCloud.Api.sceneqimen.Response.AliexpressLogisticsGetonlinelogisticsservicelistbyorderidResponse response)
        {
            if (response?.ResultList?.Any() == true)
            {
                return response.ResultList.Select(l => new JSON.GTA.Entity.Warehouse.OnlineLogisticsService(l.LogisticsServiceId, l.LogisticsServiceName, l.TrialResult, l.LogisticsTimeliness, l.DeliveryAddress, l.WarehouseName, l.ExpressLogisticsService)).ToList();
            }
            throw new GTA.Exceptions.AliApiException("QuareOnlineLogistics", "201908261533", "获取线上发货渠道失败，请重试或选择使用【创建线上发货订单-优选渠道】发货！");
        }
#endif

        /// <summary>
        /// Same mapping as the overload above, but reads the result list under ResultResponse and
        /// takes IsExpressLogisticsService as the express flag.
        /// </summary>
        public static List<Entity.Warehouse.OnlineLogisticsService> Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressLogisticsServiceQueryResponse response)
        {
            if (response?.ResultResponse?.ResultList?.Any() == true)
            {
                return response?.ResultResponse?.ResultList.Select(l => new Entity.Warehouse.OnlineLogisticsService(l.LogisticsServiceId, l.LogisticsServiceName, l.TrialResult, l.LogisticsTimeliness, l.DeliveryAddress, l.WarehouseName, l.IsExpressLogisticsService)).ToList();
            }
            throw new GTA.Exceptions.AliApiException("QuareOnlineLogistics", "201908261533", "获取线上发货渠道失败，请重试或选择使用【创建线上发货订单-优选渠道】发货！");
        }
    }
}
