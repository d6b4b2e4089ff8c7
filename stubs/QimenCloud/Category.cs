// Stand-in for the Qimen cloud gateway SDK's category calls (category tree, children, attributes,
// qualifications, EU responsible persons, category forecast): only the fields the callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressCategoryGetchildattributesresultbypostRequest : QimenCloudRequest<AliexpressCategoryGetchildattributesresultbypostResponse>
    {
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public long? ChannelSellerId { get; set; }
        public string Channel { get; set; }
        public bool? IsRefresh { get; set; }
    }

    public class AliexpressCategoryGetchildrenpostcateRequest : QimenCloudRequest<AliexpressCategoryGetchildrenpostcateResponse>
    {
        public long? Param0 { get; set; }
    }

    public class AliexpressCategoryGetpostcategorybyidRequest : QimenCloudRequest<AliexpressCategoryGetpostcategorybyidResponse>
    {
        public long? Param0 { get; set; }
    }

    public class AliexpressCategoryQualificationsListRequest : QimenCloudRequest<AliexpressCategoryQualificationsListResponse>
    {
        public long? CategoryId { get; set; }
    }

    public class AliexpressCategoryTreeListRequest : QimenCloudRequest<AliexpressCategoryTreeListResponse>
    {
        public long? ChannelSellerId { get; set; }
        public string Channel { get; set; }
        public long? CategoryId { get; set; }
        public bool? OnlyWithPermission { get; set; }
    }

    public class AliexpressCategoryEuResponsiblePersonsListRequest : QimenCloudRequest<AliexpressCategoryEuResponsiblePersonsListResponse>
    {
        public long? CategoryId { get; set; }
        public long? ChannelSellerId { get; set; }
        public string Channel { get; set; }
    }

    public class AliexpressPostproductRedefiningCategoryForecastRequest : QimenCloudRequest<AliexpressPostproductRedefiningCategoryForecastResponse>
    {
        public string ImageUrl { get; set; }
        public string Subject { get; set; }
        public string Locale { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class PostCategoryDomain
    {
        public long Id { get; set; }
        public int Level { get; set; }
        public bool Isleaf { get; set; }
        public string Features { get; set; }
        public string Names { get; set; }
    }

    public class PostCategoryResultDomain
    {
        public List<PostCategoryDomain> AeopPostCategoryList { get; set; }
    }

    public class AliexpressCategoryGetpostcategorybyidResponse : QimenCloudResponse
    {
        public PostCategoryResultDomain Result { get; set; }
    }

    public class AliexpressCategoryGetchildrenpostcateResponse : QimenCloudResponse
    {
        public PostCategoryResultDomain Result { get; set; }
    }

    public class AliexpressCategoryTreeListResponse : QimenCloudResponse
    {
        public List<PostCategoryDomain> AeopPostCategoryList { get; set; }
    }

    public class AliexpressCategoryQualificationsListResponse : QimenCloudResponse
    {
        public bool Support { get; set; }
        public List<QualificationDomain> QualificationModuleList { get; set; }

        public class QualificationDomain
        {
            public string Key { get; set; }
            public string Label { get; set; }
            public bool Required { get; set; }
            public string Tips { get; set; }
            public string Type { get; set; }
        }
    }

    public class AliexpressCategoryGetchildattributesresultbypostResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<AeopAttributeDtoDomain> Attributes { get; set; }
        }

        public class AeopAttributeDtoDomain
        {
            public long Id { get; set; }
            public string Names { get; set; }
            public string AttributeShowTypeValue { get; set; }
            public string InputType { get; set; }
            public string Features { get; set; }
            public string SkuStyleValue { get; set; }
            public long Spec { get; set; }
            public bool Visible { get; set; }
            public bool KeyAttribute { get; set; }
            public bool Required { get; set; }
            public bool Sku { get; set; }
            public bool CustomizedName { get; set; }
            public bool CustomizedPic { get; set; }
            public bool SupportEnumInput { get; set; }
            public List<AeopAttrValueDtoDomain> Values { get; set; }
            public List<AeopUnitDomain> Units { get; set; }
        }

        public class AeopAttrValueDtoDomain
        {
            public long Id { get; set; }
            public string Names { get; set; }
            public bool HasSubAttr { get; set; }
        }

        public class AeopUnitDomain
        {
            public string Rate { get; set; }
            public string UnitName { get; set; }
        }
    }

    public class AliexpressCategoryEuResponsiblePersonsListResponse : QimenCloudResponse
    {
        public bool Support { get; set; }
        public List<MsrEuDomain> Result { get; set; }

        public class MsrEuDomain
        {
            public long MsrEuId { get; set; }
            public string Name { get; set; }
        }
    }

    public class AliexpressPostproductRedefiningCategoryForecastResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<string> CategorySuitabilityList { get; set; }
        }
    }
}
