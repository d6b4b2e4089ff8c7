/*
 * Loads every freight template of one shop through the Qimen client. GetAll sends a request whose
 * Id is the shop's ShopIdentity, logs it, passes the response to HandleError and maps it with
 * FreightMapping.Mapping.
 */
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.API.Contract;
using QimenCloud.Api.scene6h9hgk3463.Response;
using QimenCloud.Api.scene6h9hgk3463.Request;

namespace JSON.GTA.Ali.API
{
    public class FreightTemplateQmApi : IFreightTemplateAPI, IMustHaveShopInfo
    {
        private FreightTemplateQmApi(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// The constructor is private, so this factory is the way in; it returns a new instance on
        /// each call.
        /// </summary>
        public static IFreightTemplateAPI Current(OnlineShop shop)
        {
            return new FreightTemplateQmApi(shop);
        }

        public IList<AliFreightTemplate> GetAll()
        {
            var request = new AliexpressFreightListfreighttemplateRequest()
            {
                Id= CurrentShop.ShopIdentity
            };
            var response = ApiHelper.GetQmApi(CurrentShop).FreightListfreighttemplate(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, CurrentShop);
            return FreightMapping.Mapping(response);
        }
    }
}
