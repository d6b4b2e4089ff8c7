/*
 * Checks a Jumia user ID and API key for a site and returns true or throws with the API's error
 * text.
 */
using System;
using MS.Jumia.Api;
using MS.Jumia.Sdk;
using MS.Jumia.Sdk.Api;
using MS.Jumia.Sdk.Response;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using MS.Cdiscount.Sdk.Enum;

namespace JSON.GTA.Jumia.API
{
    public class LoginApi
    {
        public bool GetAuthor(string userId, string apiKey, JSON.GTA.API.Contract.ShopSite selectShopSite)
        {
            try
            {
                // The site name is parsed to a country code, with CountryCodeEnum.Unknown when it
                // does not parse.
                GetAuthorResponse responseModel = new OrderShip(userId, apiKey, selectShopSite.ToString().ToEmun(CountryCodeEnum.Unknown)).GetAuthor();

                if (!responseModel.Success)
                {
                    throw new Exception(responseModel.ErrorMsg);
                }
                // Always true here, since a failed check has already thrown.
                return responseModel.Success;
            }
            catch (Exception ex)
            {
                // The API key is masked in the log, and the rethrown exception keeps only the
                // message.
                ApiHelper.LoggerInfo("GetAuthor", $"userId:{userId},apiKey:***,selectShopSite:{selectShopSite}", ex.Message);
                throw new Exception(ex.Message);
            }



        }
    }
}
