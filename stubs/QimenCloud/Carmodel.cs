// Stand-in for the Qimen cloud gateway SDK's car-model calls (brands, countries, articles, link
// targets, car trees by tec id or product, product car info): only the fields the callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressCarmodelGetBrandRequest : QimenCloudRequest<AliexpressCarmodelGetBrandResponse>
    {
        public string Lang { get; set; }
    }

    public class AliexpressCarmodelGetCountryRequest : QimenCloudRequest<AliexpressCarmodelGetCountryResponse>
    {
        public string Lang { get; set; }
    }

    public class AliexpressCarmodelGetLinktargetRequest : QimenCloudRequest<AliexpressCarmodelGetLinktargetResponse>
    {
        public string Lang { get; set; }
        public string[] ArticleIdList { get; set; }
        public string LinkingTargetType { get; set; }
    }

    public class AliexpressCarmodelGetArticleRequest : QimenCloudRequest<AliexpressCarmodelGetArticleResponse>
    {
        public string Current { get; set; }
        public string PageSize { get; set; }
        public string Language { get; set; }
        public string SearchQuery { get; set; }
        public long? SearchType { get; set; }
    }

    public class AliexpressCarmodelFindByTecIdRequest : QimenCloudRequest<AliexpressCarmodelFindbytecidResponse>
    {
        public long? TecId { get; set; }
    }

    public class AliexpressCarmodelFindByTecIdsRequest : QimenCloudRequest<AliexpressCarmodelFindbytecidsResponse>
    {
        public string Current { get; set; }
        public string PageSize { get; set; }
        public string[] LinkTargetIdList { get; set; }
    }

    public class AliexpressCarmodelUpdateProductCarInfoRequest : QimenCloudRequest<AliexpressCarmodelUpdateProductCarinfoResponse>
    {
        public string ProductId { get; set; }
        public string[] AddAfIds { get; set; }
        public string[] DeleteAfIds { get; set; }
        public long? ChannelSellerId { get; set; }
        public string Channel { get; set; }
    }

    public class AliexpressCarmodelFindListByProductIdRequest : QimenCloudRequest<AliexpressCarmodelFindlistbyproductidResponse>
    {
        public string ProductId { get; set; }
        public long? ChannelSellerId { get; set; }
        public string Channel { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class CarDomain
    {
        public string Country { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public string Year { get; set; }
        public string Trim { get; set; }
        public string Engine { get; set; }
        public string Afid { get; set; }
        public string CarType { get; set; }
    }

    public class PageInfoDomain
    {
        public long Total { get; set; }
    }

    public class CarDataResultDomain
    {
        public List<CarDomain> Data { get; set; }
    }

    public class CarPageResultDomain
    {
        public List<CarDomain> DataSourceList { get; set; }
        public PageInfoDomain PageInfo { get; set; }
    }

    public class AliexpressCarmodelGetBrandResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<BrandDomain> Data { get; set; }
        }

        public class BrandDomain
        {
            public long BrandId { get; set; }
            public string BrandLogoID { get; set; }
            public string BrandName { get; set; }
        }
    }

    public class AliexpressCarmodelGetCountryResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<CountryDomain> Data { get; set; }
        }

        public class CountryDomain
        {
            public string CountryCode { get; set; }
            public string Usage { get; set; }
            public string CountryName { get; set; }
        }
    }

    public class AliexpressCarmodelGetLinktargetResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<string> Data { get; set; }
        }
    }

    public class AliexpressCarmodelGetArticleResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<ArticleDomain> DataSourceList { get; set; }
            public PageInfoDomain PageInfo { get; set; }
        }

        public class ArticleDomain
        {
            public List<CriteriaDomain> ArticleCriteria { get; set; }
            public string ArticleNumber { get; set; }
            public string ArticleStatusDescription { get; set; }
            public long ArticleStatusId { get; set; }
            public string GenericArticleDescription { get; set; }
            public long GenericArticleId { get; set; }
            public string Gtin { get; set; }
            public string ImageUrl { get; set; }
            public long LegacyArticleId { get; set; }
            public long MfrId { get; set; }
            public string MfrName { get; set; }
            public string OemNumber { get; set; }
        }

        public class CriteriaDomain
        {
            public string CriteriaAbbrDescription { get; set; }
            public string CriteriaDescription { get; set; }
            public long CriteriaId { get; set; }
            public string CriteriaType { get; set; }
            public string CriteriaUnitDescription { get; set; }
            public long SuccessorCriteriaId { get; set; }
            public string FormattedValue { get; set; }
            public bool ImmediateDisplay { get; set; }
            public bool Interval { get; set; }
            public bool Mandatory { get; set; }
            public bool MatchesSearchQuery { get; set; }
            public string RawValue { get; set; }
        }
    }

    public class AliexpressCarmodelFindbytecidResponse : QimenCloudResponse
    {
        public CarDataResultDomain Result { get; set; }
    }

    public class AliexpressCarmodelFindbytecidsResponse : QimenCloudResponse
    {
        public CarPageResultDomain Result { get; set; }
    }

    public class AliexpressCarmodelFindlistbyproductidResponse : QimenCloudResponse
    {
        public CarDataResultDomain Result { get; set; }
    }

    public class AliexpressCarmodelUpdateProductCarinfoResponse : QimenCloudResponse
    {
    }
}
