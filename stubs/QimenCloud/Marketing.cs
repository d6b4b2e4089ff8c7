// Stand-in for the Qimen cloud gateway SDK's marketing calls (promotion lists, limited-time
// discounts and their products, store promotions): only the fields their callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressMarketingPromotionlistRequest : QimenCloudRequest<AliexpressMarketingPromotionlistResponse>
    {
        public AeopMarketingPromotionQueryDomain MarketingPromotionQuery_ { get; set; }

        public class AeopMarketingPromotionQueryDomain
        {
            public long? CurrentPage { get; set; }
            public long? PageSize { get; set; }
            public string PromType { get; set; }
            public string Status { get; set; }
        }
    }

    public class AliexpressMarketingLimitdiscountpromotionCreateRequest : QimenCloudRequest<AliexpressMarketingLimitdiscountpromotionCreateResponse>
    {
        public AeopLimitedDiscInputDtoDomain ParamLimitedDiscInputDto_ { get; set; }

        public class AeopLimitedDiscInputDtoDomain
        {
            public bool? HasPromo { get; set; }
            public string PromotionName { get; set; }
            public string PromotionStartTime { get; set; }
            public string PromotionEndTime { get; set; }
        }
    }

    public class AliexpressMarketingDiscountpromotioneditRequest : QimenCloudRequest<AliexpressMarketingDiscountpromotioneditResponse>
    {
        public AeopLimitedDiscInputDtoDomain ParamLimitedDiscInputDto_ { get; set; }

        public class AeopLimitedDiscInputDtoDomain
        {
            public long? PromotionId { get; set; }
            public string PromotionName { get; set; }
            public string PromotionStartTime { get; set; }
            public string PromotionEndTime { get; set; }
        }
    }

    /// <summary>The products of a limited-time discount, as both the add and the edit call send them.</summary>
    public class LimitedDiscProductInput
    {
        public class AeopLimitedDiscProductInputDtoDomain
        {
            public long? PromotionId { get; set; }
            public string ExistStoreFansDiscount { get; set; }
            public string StoreClubDiscountRate { get; set; }
            public IEnumerable<AeopStorePromProductDomain> ProductObjects { get; set; }
        }

        public class AeopStorePromProductDomain
        {
            public long? ProductId { get; set; }
            public long? BuyMaxNum { get; set; }
            public string UsedWarehouse { get; set; }
            public IEnumerable<AeopProductDiscountInfoDomain> ProductDiscountList { get; set; }
            public IEnumerable<AeopSkuInventoryInfoDomain> SkuInventoryList { get; set; }
        }

        public class AeopProductDiscountInfoDomain
        {
            public long? Discount { get; set; }
            public string Terminal { get; set; }
        }

        public class AeopSkuInventoryInfoDomain
        {
            public long? Quantity { get; set; }
            public string SkuAttr { get; set; }
        }
    }

    public class AliexpressMarketingLimiteddiscountpromotionRequest : QimenCloudRequest<AliexpressMarketingLimiteddiscountpromotionResponse>
    {
        public LimitedDiscProductInput.AeopLimitedDiscProductInputDtoDomain LimitedDiscProductInputDto_ { get; set; }

        public class AeopLimitedDiscProductInputDtoDomain : LimitedDiscProductInput.AeopLimitedDiscProductInputDtoDomain { }
        public class AeopStorePromProductDomain : LimitedDiscProductInput.AeopStorePromProductDomain { }
        public class AeopProductDiscountInfoDomain : LimitedDiscProductInput.AeopProductDiscountInfoDomain { }
        public class AeopSkuInventoryInfoDomain : LimitedDiscProductInput.AeopSkuInventoryInfoDomain { }
    }

    public class AliexpressMarketingLimitdiscountpromotioneditRequest : QimenCloudRequest<AliexpressMarketingLimitdiscountpromotioneditResponse>
    {
        public LimitedDiscProductInput.AeopLimitedDiscProductInputDtoDomain ParamLimitedDiscProductInputDto_ { get; set; }

        public class AeopLimitedDiscProductInputDtoDomain : LimitedDiscProductInput.AeopLimitedDiscProductInputDtoDomain { }
        public class AeopStorePromProductDomain : LimitedDiscProductInput.AeopStorePromProductDomain { }
        public class AeopProductDiscountInfoDomain : LimitedDiscProductInput.AeopProductDiscountInfoDomain { }
        public class AeopSkuInventoryInfoDomain : LimitedDiscProductInput.AeopSkuInventoryInfoDomain { }
    }

    public class AliexpressMarketingLimitdiscountpromotiondelRequest : QimenCloudRequest<AliexpressMarketingLimitdiscountpromotiondelResponse>
    {
        public AeopLimitedDiscProductIdDtoDomain ParamAeopLimitedDiscProductIdDTO_ { get; set; }

        public class AeopLimitedDiscProductIdDtoDomain
        {
            public long? PromotionId { get; set; }
            public List<string> ProductIdList { get; set; }
        }
    }

    public class AliexpressMarketingQueryproductlistreRequest : QimenCloudRequest<AliexpressMarketingQueryproductlistreResponse>
    {
        public long? PromotionId { get; set; }
    }

    public class AliexpressMarketingRestocklimiteddiscountproductRequest : QimenCloudRequest<AliexpressMarketingRestocklimiteddiscountproductResponse>
    {
        public LimitedDiscountPromProductDtoDomain LdDTO_ { get; set; }

        public class LimitedDiscountPromProductDtoDomain
        {
            public long? ProductId { get; set; }
            public long? PromotionId { get; set; }
            public List<PromProductSkuDtoDomain> PromProductSkuDTOList { get; set; }
        }

        public class PromProductSkuDtoDomain
        {
            public long? ProductId { get; set; }
            public long? IpmSkuStock { get; set; }
            public List<PromProductSkuPropertyDomain> PromProductSkuPropertys { get; set; }
        }

        public class PromProductSkuPropertyDomain
        {
            public long? SkuPropertyId { get; set; }
            public long? PropertyValueId { get; set; }
            public string PropertyValueDefinitionName { get; set; }
        }
    }

    public class AliexpressMarketingStorepromotionProductsQueryRequest : QimenCloudRequest<AliexpressMarketingStorepromotionProductsQueryResponse>
    {
        public PromotionProductQueryDtoDomain PromotionProductQueryDto_ { get; set; }

        public class PromotionProductQueryDtoDomain
        {
            public long? PromotionId { get; set; }
            public long? PageNo { get; set; }
            public long? PageSize { get; set; }
        }
    }

    public class AliexpressMarketingStorepromotionsListRequest : QimenCloudRequest<AliexpressMarketingStorepromotionsListResponse>
    {
        public PromotionQueryDtoDomain PromotionQueryDto_ { get; set; }

        public class PromotionQueryDtoDomain
        {
            public long? CurrentPage { get; set; }
            public long? PageSize { get; set; }
            public string PromotionType { get; set; }
        }
    }

    public class AliexpressMarketingStorepromotionsQuerybyproducRequest : QimenCloudRequest<AliexpressMarketingStorepromotionsQuerybyproducResponse>
    {
        public long? ProductId { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressMarketingPromotionlistResponse : QimenCloudResponse
    {
        public long TotalPage { get; set; }
        public List<AeopMarketingPromotionDomain> TargetList { get; set; }

        public class AeopMarketingPromotionDomain
        {
            public long PromotionId { get; set; }
            public string DisplayName { get; set; }
            public string Description { get; set; }
            public string Type { get; set; }
            public string Status { get; set; }
            public string ApplyScene { get; set; }
            public string PromMode { get; set; }
            public string PromRule { get; set; }
            public string CreatorLoginId { get; set; }
            public string PayTimeLimit { get; set; }
            public string StockChannelId { get; set; }
            public string AttractStartDate { get; set; }
            public string AttractEndDate { get; set; }
            public string ReleaseStartDate { get; set; }
            public string ReleaseEndDate { get; set; }
        }
    }

    public class AliexpressMarketingLimitdiscountpromotionCreateResponse : QimenCloudResponse
    {
        /// <summary>The new promotion's id.</summary>
        public long? Target { get; set; }
    }

    public class AliexpressMarketingDiscountpromotioneditResponse : QimenCloudResponse
    {
    }

    public class AliexpressMarketingLimiteddiscountpromotionResponse : QimenCloudResponse
    {
        public bool IsSuccess { get; set; }
    }

    public class AliexpressMarketingLimitdiscountpromotioneditResponse : QimenCloudResponse
    {
        public bool IsSuccess { get; set; }
    }

    public class AliexpressMarketingLimitdiscountpromotiondelResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public bool Target { get; set; }
        }
    }

    public class AliexpressMarketingQueryproductlistreResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<long> ProductList { get; set; }
        }
    }

    public class AliexpressMarketingRestocklimiteddiscountproductResponse : QimenCloudResponse
    {
        public PromotionResultDomain PromotionResult { get; set; }

        public class PromotionResultDomain
        {
            public bool Result { get; set; }
            public string ErrorCode { get; set; }
            public string ErrorMsg { get; set; }
        }
    }

    public class AliexpressMarketingStorepromotionProductsQueryResponse : QimenCloudResponse
    {
        public long TotalCount { get; set; }
        public long PageSize { get; set; }
        public List<string> ProductList { get; set; }
    }

    /// <summary>A store promotion as both store-promotion lists give it.</summary>
    public class StorePromotionDomain
    {
        public long PromotionId { get; set; }
        public string PromotionName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string Status { get; set; }
    }

    public class AliexpressMarketingStorepromotionsListResponse : QimenCloudResponse
    {
        public long TotalCount { get; set; }
        public long PageSize { get; set; }
        public List<StorePromotionDomain> DataList { get; set; }
    }

    public class AliexpressMarketingStorepromotionsQuerybyproducResponse : QimenCloudResponse
    {
        public List<StorePromotionDomain> PromotionList { get; set; }
    }
}
