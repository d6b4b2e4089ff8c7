// Stand-in for the vendor SDK's Qimen tools: one call per gateway API the callers use, each sent
// through QimenToolsBase.
using MS.Qm.SDK.Common;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace MS.Qm.Sdk
{
    public class QimenTools : QimenToolsBase
    {
        public QimenTools(string shopIdentity, UserInfo user, bool useCache = false) : base(shopIdentity, user, useCache)
        {
        }

        public AliexpressCategoryGetchildattributesresultbypostResponse CategoryGetchildattributesresultbypost(AliexpressCategoryGetchildattributesresultbypostRequest request) => Execute(request);

        public AliexpressCategoryGetchildrenpostcateResponse CategoryGetchildrenpostcate(AliexpressCategoryGetchildrenpostcateRequest request) => Execute(request);

        public AliexpressCategoryGetpostcategorybyidResponse CategoryGetpostcategorybyid(AliexpressCategoryGetpostcategorybyidRequest request) => Execute(request);

        public AliexpressCategoryQualificationsListResponse CategoryQualificationsList(AliexpressCategoryQualificationsListRequest request) => Execute(request);

        public AliexpressCategoryTreeListResponse CategoryTreeList(AliexpressCategoryTreeListRequest request) => Execute(request);

        public AliexpressCategoryEuResponsiblePersonsListResponse EuResponsiblePersonsList(AliexpressCategoryEuResponsiblePersonsListRequest request) => Execute(request);

        public AliexpressPostproductRedefiningCategoryForecastResponse CategoryForecast(AliexpressPostproductRedefiningCategoryForecastRequest request) => Execute(request);

        public AliexpressCarmodelGetBrandResponse CarmodelGetBrand(AliexpressCarmodelGetBrandRequest request) => Execute(request);

        public AliexpressCarmodelGetCountryResponse CarmodelGetCountry(AliexpressCarmodelGetCountryRequest request) => Execute(request);

        public AliexpressCarmodelGetLinktargetResponse CarmodelGetLinktarget(AliexpressCarmodelGetLinktargetRequest request) => Execute(request);

        public AliexpressCarmodelGetArticleResponse CarmodelGetArticle(AliexpressCarmodelGetArticleRequest request) => Execute(request);

        public AliexpressCarmodelFindbytecidResponse CarmodelFindByTecId(AliexpressCarmodelFindByTecIdRequest request) => Execute(request);

        public AliexpressCarmodelFindbytecidsResponse CarmodelFindByTecIds(AliexpressCarmodelFindByTecIdsRequest request) => Execute(request);

        public AliexpressCarmodelUpdateProductCarinfoResponse CarmodelUpdateProductCarInfo(AliexpressCarmodelUpdateProductCarInfoRequest request) => Execute(request);

        public AliexpressCarmodelFindlistbyproductidResponse CarmodelFindListByProductId(AliexpressCarmodelFindListByProductIdRequest request) => Execute(request);

        public AliexpressPostproductSetsizechartResponse PostproductSetsizechart(AliexpressPostproductSetsizechartRequest request) => Execute(request);

        public AliexpressUgcProductVideoUploadResponse UgcProductVideoUpload(AliexpressUgcProductVideoUploadRequest request) => Execute(request);

        public AliexpressPostproductGetsizechartinfobycategoryiResponse PostproductGetsizechartinfobycategoryi(AliexpressPostproductGetsizechartinfobycategoryiRequest request) => Execute(request);

        public AliexpressPostproductFindproductprohibitedwordsResponse PostproductFindproductprohibitedwords(AliexpressPostproductFindproductprohibitedwordsRequest request) => Execute(request);
    }
}
