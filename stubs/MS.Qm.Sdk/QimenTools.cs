// Stand-in for the vendor SDK's Qimen tools: one call per gateway API the callers use, each sent
// through QimenToolsBase.
using MS.Qm.SDK.Common;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using QimenCloud.Api.sceneqimen.Request;
using QimenCloud.Api.sceneqimen.Response;
using System;
using System.Collections.Generic;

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

        public AliexpressPhotobankDelunusephotoResponse PhotobankDelunusephoto(AliexpressPhotobankDelunusephotoRequest request) => Execute(request);

        public AliexpressPhotobankGetphotobankinfoResponse PhotobankGetphotobankinfo(AliexpressPhotobankGetphotobankinfoRequest request) => Execute(request);

        public AliexpressPhotobankListgroupResponse PhotobankListgroup(AliexpressPhotobankListgroupRequest request) => Execute(request);

        public AliexpressPhotobankListimagepaginatioResponse PhotobankListimagepaginatio(AliexpressPhotobankListimagepaginatioRequest request) => Execute(request);

        public AliexpressPhotobankQueryphotobankimagResponse PhotobankQueryphotobankimag(AliexpressPhotobankQueryphotobankimagRequest request) => Execute(request);

        public AliexpressPhotobankUploadimageforsdkResponse PhotobankUploadimageforsdk(AliexpressPhotobankUploadimageforsdkRequest request) => Execute(request);

        public AliexpressImageUploadtempimageforsdkResponse ImageUploadtempimageforsdk(AliexpressImageUploadtempimageforsdkRequest request) => Execute(request);

        /// <summary>Sends the picture's bytes (Base64) to the photo bank.</summary>
        public MS.Qm.PhotobankUploadimageforsdkCustomResponse PhotobankUploadimageByteforsdk(PhotobankUploadimageByteforsdkRequest request)
        {
            return ExecuteRaw<MS.Qm.PhotobankUploadimageforsdkCustomResponse>("aliexpress.photobank.redefining.uploadimageforsdk", request.ShopIdentity, ImageBytes(request));
        }

        /// <summary>Sends the picture's bytes (Base64) to the image service as a temporary image.</summary>
        public MS.Qm.ImageUploadtempimageforsdkCustomResponse PhotobankUploadimageTempByteforsdk(PhotobankUploadimageByteforsdkRequest request)
        {
            return ExecuteRaw<MS.Qm.ImageUploadtempimageforsdkCustomResponse>("aliexpress.image.redefining.uploadtempimageforsdk", request.ShopIdentity, ImageBytes(request));
        }

        private static IDictionary<string, string> ImageBytes(PhotobankUploadimageByteforsdkRequest request)
        {
            var parameters = new Dictionary<string, string>
            {
                ["file_name"] = request.ImgName,
                ["image_bytes"] = Convert.ToBase64String(request.ImageBy ?? new byte[0])
            };
            if (request.GroupId != null)
            {
                parameters["group_id"] = request.GroupId;
            }
            return parameters;
        }

        public AliexpressMerchantProfileGetResponse MerchantProfileGet(AliexpressMerchantProfileGetRequest request) => Execute(request);

        public AliexpressPostproductFindproductinfolistqueryResponse PostproductFindproductinfolistquery(AliexpressPostproductFindproductinfolistqueryRequest request) => Execute(request);

        public AliexpressOfferProductQueryResponse OfferProductQuery(AliexpressOfferProductQueryRequest request) => Execute(request);

        public AliexpressTradeFindorderlistqueryResponse TradeFindorderlistquery(AliexpressTradeFindorderlistqueryRequest request) => Execute(request);

        public AliexpressTradeFindorderbyidResponse TradeFindorderbyid(AliexpressTradeFindorderbyidRequest request) => Execute(request);

        public AliexpressTradeSellerOrderDecryptResponse TradeSellerOrderDecrypt(AliexpressTradeSellerOrderDecryptRequest request) => Execute(request);

        public AliexpressTradeRedefiningFindorderreceiptinfoResponse TradeRedefiningFindorderreceiptinfo(AliexpressTradeRedefiningFindorderreceiptinfoRequest request) => Execute(request);

        public AliexpressEvaluationListorderevaluationGetResponse EvaluationListorderevaluationGet(AliexpressEvaluationListorderevaluationGetRequest request) => Execute(request);

        public AliexpressLogisticsGetlogisticsselleraddressesResponse LogisticsGetlogisticsselleraddresses(AliexpressLogisticsGetlogisticsselleraddressesRequest request) => Execute(request);

        public AliLogisticsRedefiningGetonlinelogisticsinfoResponse AliLogisticsRedefiningGetonlinelogisticsinfo(AliLogisticsRedefiningGetonlinelogisticsinfoRequest request) => Execute(request);

        public AliexpressLogisticsServiceQueryResponse AliexpressLogisticsServiceQuery(AliexpressLogisticsServiceQueryRequest request) => Execute(request);

        public AliexpressLogisticsQuerylogisticsorderdetailResponse LogisticsQuerylogisticsorderdetail(AliexpressLogisticsQuerylogisticsorderdetailRequest request) => Execute(request);

        public CainiaoGlobalLogisticsCarrierQuerylistResponse CainiaoGlobalLogisticsCarrierQuerylist(CainiaoGlobalLogisticsCarrierQuerylistRequest request) => Execute(request);

        public AliexpressLogisticsGetprintinfosResponse LogisticsGetprintinfos(AliexpressLogisticsGetprintinfosRequest request) => Execute(request);

        public AliexpressLogisticsGetannouncementResponse AliexpressLogisticsGetannouncement(AliexpressLogisticsGetannouncementRequest request) => Execute(request);

        public AliexpressLogisticsQureywlbdomesticlogisticscompanyResponse LogisticsQureywlbdomesticlogisticscompany(AliexpressLogisticsQureywlbdomesticlogisticscompanyRequest request) => Execute(request);

        public AliexpressLogisticsQuerytrackingresultResponse LogisticsQuerytrackingresult(AliexpressLogisticsQuerytrackingresultRequest request) => Execute(request);

        public AliexpressLogisticsGetfieldinfoforprintResponse LogisticsGetfieldinfoforprint(AliexpressLogisticsGetfieldinfoforprintRequest request) => Execute(request);

        public AliexpressFreightListfreighttemplateResponse FreightListfreighttemplate(AliexpressFreightListfreighttemplateRequest request) => Execute(request);

        public AliexpressMerchantQueryremarksResponse MerchantQueryremarks(AliexpressMerchantQueryremarksRequest request) => Execute(request);

        public AliexpressMerchantQueryremarkResponse MerchantQueryremark(AliexpressMerchantQueryremarkRequest request) => Execute(request);

        public AliexpressMerchantSaveremarkResponse MerchantSaveremark(AliexpressMerchantSaveremarkRequest request) => Execute(request);

        public AliexpressMessageVersiontwoAddmsgResponse MessageVersiontwoAddmsg(AliexpressMessageVersiontwoAddmsgRequest request) => Execute(request);

        public AliexpressMessageQuerymsgdetaillistnewResponse MessageQuerymsgdetaillistnew(AliexpressMessageQuerymsgdetaillistnewRequest request) => Execute(request);

        public AliexpressMessageQuerymsgdetaillistbybuyeridResponse MessageQuerymsgdetaillistbybuyerid(AliexpressMessageQuerymsgdetaillistbybuyeridRequest request) => Execute(request);

        public AliexpressMessageQuerymsgchannelidbybuyeridResponse MessageQuerymsgchannelidbybuyerid(AliexpressMessageQuerymsgchannelidbybuyeridRequest request) => Execute(request);

        public AliexpressMessageVersiontwoQuerymsgrelationlistResponse MessageVersiontwoQuerymsgrelationlist(AliexpressMessageVersiontwoQuerymsgrelationlistRequest request) => Execute(request);

        public AliexpressMessageVersiontwoUpdatemsgprocessedResponse MessageVersiontwoUpdatemsgprocessed(AliexpressMessageVersiontwoUpdatemsgprocessedRequest request) => Execute(request);

        public AliexpressMessageVersiontwoUpdatemsgrankResponse MessageVersiontwoUpdatemsgrank(AliexpressMessageVersiontwoUpdatemsgrankRequest request) => Execute(request);

        public AliexpressMessageVersiontwoUpdatemsgreadResponse MessageVersiontwoUpdatemsgread(AliexpressMessageVersiontwoUpdatemsgreadRequest request) => Execute(request);

        public AliexpressIssueIssuelistGetResponse IssueIssuelistGet(AliexpressIssueIssuelistGetRequest request) => Execute(request);

        public AliexpressIssueDetailGetResponse IssueDetailGet(AliexpressIssueDetailGetRequest request) => Execute(request);

        public AliexpressIssueSolutionAgreeResponse IssueSolutionAgree(AliexpressIssueSolutionAgreeRequest request) => Execute(request);

        public AliexpressIssueImageUploadResponse IssueImageUpload(AliexpressIssueImageUploadRequest request) => Execute(request);

        public AliexpressIssueSolutionSaveResponse IssueSolutionSave(AliexpressIssueSolutionSaveRequest request) => Execute(request);

        public AliexpressPostproductFinddetailmodulelistbyqureyResponse PostproductFinddetailmodulelistbyqurey(AliexpressPostproductFinddetailmodulelistbyqureyRequest request) => Execute(request);

        public AliexpressMarketingPromotionlistResponse MarketingPromotionList(AliexpressMarketingPromotionlistRequest request) => Execute(request);

        public AliexpressMarketingLimitdiscountpromotionCreateResponse MarketingLimitdiscountpromotionCreate(AliexpressMarketingLimitdiscountpromotionCreateRequest request) => Execute(request);

        public AliexpressMarketingDiscountpromotioneditResponse MarketingDiscountpromotionedit(AliexpressMarketingDiscountpromotioneditRequest request) => Execute(request);

        public AliexpressMarketingLimiteddiscountpromotionResponse MarketingLimiteddiscountpromotion(AliexpressMarketingLimiteddiscountpromotionRequest request) => Execute(request);

        public AliexpressMarketingLimitdiscountpromotioneditResponse MarketingLimitdiscountpromotionedit(AliexpressMarketingLimitdiscountpromotioneditRequest request) => Execute(request);

        public AliexpressMarketingLimitdiscountpromotiondelResponse MarketingLimitdiscountpromotiondel(AliexpressMarketingLimitdiscountpromotiondelRequest request) => Execute(request);

        public AliexpressMarketingQueryproductlistreResponse MarketingQueryproductlistre(AliexpressMarketingQueryproductlistreRequest request) => Execute(request);

        public AliexpressMarketingRestocklimiteddiscountproductResponse MarketingRestocklimiteddiscountproduct(AliexpressMarketingRestocklimiteddiscountproductRequest request) => Execute(request);

        public AliexpressMarketingStorepromotionProductsQueryResponse MarketingStorepromotionProductsQuery(AliexpressMarketingStorepromotionProductsQueryRequest request) => Execute(request);

        public AliexpressMarketingStorepromotionsListResponse MarketingStorepromotionsList(AliexpressMarketingStorepromotionsListRequest request) => Execute(request);

        public AliexpressMarketingStorepromotionsQuerybyproducResponse MarketingStorepromotionsQuerybyproduc(AliexpressMarketingStorepromotionsQuerybyproducRequest request) => Execute(request);
    }
}
