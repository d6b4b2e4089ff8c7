/*
 * Passes each car-model query, and the product car-info update, unchanged to the
 * ProductCategoryQmApi obtained for the shop in the constructor. No method validates, caches or
 * converts anything, so null or empty arguments, API results and exceptions reach the caller as
 * the API produces them.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.API;
using JSON.GTA.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Choice.BLL
{
    public class CarmodelBLL
    {
        readonly ProductCategoryQmApi _api;

        public CarmodelBLL(OnlineShop currentShop)
        {
            // The API object comes from the CreaceInstance factory, not a constructor, so that
            // factory decides whether shops share one instance; every method below calls through
            // this field.
            _api = ProductCategoryQmApi.CreaceInstance(currentShop);
        }

        public CarmodelBrandData[] CarmodelGetBrand(string lang)
        {
            return _api.CarmodelGetBrand(lang);
        }

        public CarmodelCountryData[] CarmodelGetCountry(string lang)
        {
            return _api.CarmodelGetCountry(lang);
        }

        public string[] CarmodelGetLinktarget(string[] articleidlist, string lang, string linkingtargettype)
        {
            return _api.CarmodelGetLinktarget(articleidlist, lang, linkingtargettype);
        }

        public CarmodelArticleDataSource[] CarmodelGetArticle(string language, string searchQuery, long searchType)
        {
            return _api.CarmodelGetArticle(language, searchQuery, searchType);
        }

        public CarmodelFindbytecidDatum[] CarmodelFindByTecId(long tecId)
        {
            return _api.CarmodelFindByTecId(tecId);
        }
        public CarmodelFindbytecidsDataSourceList[] CarmodelFindByTecIds(long[] tecId)
        {
            return _api.CarmodelFindByTecIds(tecId);
        }
        /// <summary>
        /// Returns the API's bool as is; ProductId may be null and the add and delete id lists are
        /// passed on without any overlap check.
        /// </summary>
        public bool CarmodelUpdateProductCarInfo(long? ProductId, string[] addAfIds, string[] deleteAfIds)
        {
            return _api.CarmodelUpdateProductCarInfo(ProductId, addAfIds, deleteAfIds);
        }

        public ReadOnlyCollection<CarCascadeData> CarmodelFindListByProductId(long ProductId)
        {
            return _api.CarmodelFindListByProductId(ProductId);
        }
    }
}
