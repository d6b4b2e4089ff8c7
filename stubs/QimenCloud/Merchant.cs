// Stand-in for the Qimen cloud gateway SDK's seller-profile and product-query calls used at shop
// sign-in: only the fields their callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressMerchantProfileGetRequest : QimenCloudRequest<AliexpressMerchantProfileGetResponse>
    {
    }

    public class AliexpressPostproductFindproductinfolistqueryRequest : QimenCloudRequest<AliexpressPostproductFindproductinfolistqueryResponse>
    {
        public AeopAeProductListQueryDomain AeopAEProductListQuery_ { get; set; }

        public class AeopAeProductListQueryDomain
        {
            public long? CurrentPage { get; set; }
            public long? GroupId { get; set; }
            public long? PageSize { get; set; }
            public string ProductStatusType { get; set; }
        }
    }

    public class AliexpressOfferProductQueryRequest : QimenCloudRequest<AliexpressOfferProductQueryResponse>
    {
        public long? ProductId { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressMerchantProfileGetResponse : QimenCloudResponse
    {
        public ProfileDomain Profile { get; set; }

        public class ProfileDomain
        {
            public long AuthStoreProductNumber { get; set; }
            public string Country { get; set; }
            public long LimitStoreProductNumber { get; set; }
            public long OnlineStoreProductNumber { get; set; }
            public string QuotationCurrency { get; set; }
            public long SellerId { get; set; }
        }
    }

    public class AliexpressPostproductFindproductinfolistqueryResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public List<AeopAEProductDisplayDTODomain> AeopAEProductDisplayDTOList { get; set; }
        }

        public class AeopAEProductDisplayDTODomain
        {
            public long ProductId { get; set; }
        }
    }

    public class AliexpressOfferProductQueryResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string CurrencyCode { get; set; }
        }
    }
}
