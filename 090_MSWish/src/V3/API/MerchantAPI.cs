using System.Collections.Generic;
using MS.Wish.Common;
using MS.Wish.Common.Converters;
using MS.Wish.V3.Model.Request.Merchant;
using MS.Wish.V3.Model.Request.Product;
using MS.Wish.V3.Model.Response;
using MS.Wish.V3.Model.Response.Merchant;
using MS.Wish.V3.Model.Response.Product;
using Newtonsoft.Json;
namespace MS.Wish.V3.API
{
    /// <summary>
    /// Merchant account, warehouse and shipping settings calls, all made with the access token
    /// passed to the base.
    /// </summary>
    public class MerchantAPI : WishBase
    {
        public MerchantAPI(string accessToken) : base(accessToken) { }

        public BaseResponse<MerchantCurrencySettingsRes> GetMerchantCurrencySettings()
        {
            return HttpGet<MerchantCurrencySettingsRes>("merchant/currency_settings");
        }

        public BaseResponse<MerchantAccountDetailsReq> GetMerchantAccountDetails()
        {
            return HttpGet<MerchantAccountDetailsReq>("merchant/account_details");
        }

        /// <summary>
        /// The warehouse id goes into the path unchecked; a null or empty id gives a different URL.
        /// </summary>
        public BaseResponse<GetWarehouseInfoRes> UpdateWarehouseInfo(string warehouseId, UpdateWarehouseInfoReq req)
        {
            return HttpPut<UpdateWarehouseInfoReq, GetWarehouseInfoRes>($"merchant/warehouses/{warehouseId}", req, true);
        }

        /// <summary>
        /// Return default marchent currency and logistics destination countries
        /// </summary>
        /// <returns></returns>
        public BaseResponse<MerchantSettingsRes> GetMerchantSettings()
        {
            return HttpGet<MerchantSettingsRes>("merchant/settings");
        }

        /// <summary>
        /// Create a new warehouse for the merchant
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        public BaseResponse<GetWarehouseInfoRes> CreateWarehouse(CreateWarehouseReq req)
        {
            // POSTs the body as JSON.
            return HttpPostPayload<CreateWarehouseReq, GetWarehouseInfoRes>("merchant/warehouses", req, true);
        }

        /// <summary>
        /// Gets all a merchant's warehouses
        /// </summary>
        /// <returns></returns>
        public BaseResponse<List<GetWarehouseInfoRes>> GetMerchantWarehouses()
        {
            return HttpGet<List<GetWarehouseInfoRes>>("merchant/warehouses");
        }

        //Update shipping settings
        /// <summary>
        /// Update a merchant's list of shipping settings by country_code
        /// </summary>
        /// <returns></returns>
        public BaseResponse<List<GetShippingSettingsRes>> UpdateShippingSettings(List<UpdateShippingSettingsReq> req)
        {
            return HttpPut<List<UpdateShippingSettingsReq>, List<GetShippingSettingsRes>>("merchant/shipping_settings", req, true);
        }

        /// <summary>
        /// Gets all a merchant's supported shipping settings
        /// </summary>
        /// <returns></returns>
        public BaseResponse<List<GetShippingSettingsRes>> GetShippingSettings()
        {
            return HttpGet<List<GetShippingSettingsRes>>("merchant/shipping_settings");
        }
    }
}
