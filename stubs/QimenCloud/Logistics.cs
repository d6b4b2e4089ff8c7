// Stand-in for the Qimen cloud gateway SDK's logistics calls (online shipping services, seller
// addresses, logistics orders, carriers, labels, announcements, tracking): only the fields their
// callers use.
using System.Collections.Generic;
using QimenCloud.Api.sceneqimen.Response;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.sceneqimen.Request
{
    public class AliexpressLogisticsGetlogisticsselleraddressesRequest : QimenCloudRequest<AliexpressLogisticsGetlogisticsselleraddressesResponse>
    {
    }

    public class AliLogisticsRedefiningGetonlinelogisticsinfoRequest : QimenCloudRequest<AliLogisticsRedefiningGetonlinelogisticsinfoResponse>
    {
        public long? CurrentPage { get; set; }
        public long? PageSize { get; set; }
        public string LogisticsStatus { get; set; }
        public string GmtCreateStartStr { get; set; }
        public string GmtCreateEndStr { get; set; }
    }
}

namespace QimenCloud.Api.sceneqimen.Response
{
    public class AliexpressLogisticsGetlogisticsselleraddressesResponse : QimenCloudResponse
    {
        public List<AeopWlDeclareAddressDTODomain> PickupSellerAddressList { get; set; }
        public List<AeopWlDeclareAddressDTODomain> RefundSellerAddressList { get; set; }
        public List<AeopWlDeclareAddressDTODomain> SenderSellerAddressList { get; set; }

        public class AeopWlDeclareAddressDTODomain
        {
            public long AddressId { get; set; }
            public string Name { get; set; }
            public string Country { get; set; }
            public string Province { get; set; }
            public string City { get; set; }
            public string County { get; set; }
            public string Street { get; set; }
            public string StreetAddress { get; set; }
            public string Postcode { get; set; }
            public string Phone { get; set; }
            public string Mobile { get; set; }
            public string Fax { get; set; }
            public string Email { get; set; }
            public string TrademanageId { get; set; }
            public long IsDefault { get; set; }
        }
    }

    public class AliLogisticsRedefiningGetonlinelogisticsinfoResponse : QimenCloudResponse
    {
        public List<ResultDomain> ResultList { get; set; }

        public class ResultDomain
        {
            public long OrderId { get; set; }
            public string ChannelCode { get; set; }
            public string LpNumber { get; set; }
            public string LogisticsStatus { get; set; }
            public string InternationallogisticsId { get; set; }
            public string InternationalLogisticsType { get; set; }
            public string SolutionCode { get; set; }
            public MoneyDomain LogisticsFee { get; set; }
        }

        public class MoneyDomain
        {
            public string Amount { get; set; }
        }
    }

    /// <summary>The vendor's record of the shop's automatic logistics fees; its own field names.</summary>
    public class GetLogisticsFeeResponse : QimenCloudResponse
    {
        public List<LogisticsFee> logisticsFees { get; set; }

        public class LogisticsFee
        {
            public string ShopIdentity { get; set; }
            public System.DateTime CreateTime { get; set; }
            public string LogisticsType { get; set; }
            public double TotalFreight { get; set; }
            public int TotalQty { get; set; }
        }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressLogisticsServiceQueryRequest : QimenCloudRequest<AliexpressLogisticsServiceQueryResponse>
    {
        public AeopOnlineLogisticsServiceRequestDomain InterfaceRequest_ { get; set; }

        public class AeopOnlineLogisticsServiceRequestDomain
        {
            public long? OrderId { get; set; }
            public long? GoodsHeight { get; set; }
            public long? GoodsLength { get; set; }
            public long? GoodsWidth { get; set; }
            public string GoodsWeight { get; set; }
            public string Locale { get; set; }
            public List<SuborderlistDomain> SubOrderList { get; set; }
        }

        public class SuborderlistDomain
        {
            public long? OrderId { get; set; }
            public long? GoodsHeight { get; set; }
            public long? GoodsLength { get; set; }
            public long? GoodsWidth { get; set; }
            public string GoodsWeight { get; set; }
            public string Locale { get; set; }
        }
    }

    public class AliexpressLogisticsQuerylogisticsorderdetailRequest : QimenCloudRequest<AliexpressLogisticsQuerylogisticsorderdetailResponse>
    {
        public long? TradeOrderId { get; set; }
        public long? CurrentPage { get; set; }
        public long? PageSize { get; set; }
    }

    public class CainiaoGlobalLogisticsCarrierQuerylistRequest : QimenCloudRequest<CainiaoGlobalLogisticsCarrierQuerylistResponse>
    {
        public string Locale { get; set; }
    }

    public class AliexpressLogisticsGetprintinfosRequest : QimenCloudRequest<AliexpressLogisticsGetprintinfosResponse>
    {
        public List<StructDomain> WarehouseOrderQueryDTOs_ { get; set; }

        public class StructDomain
        {
            public string InternationalLogisticsId { get; set; }
        }
    }

    public class AliexpressLogisticsGetannouncementRequest : QimenCloudRequest<AliexpressLogisticsGetannouncementResponse>
    {
        public string SellerId { get; set; }
        public long? StartTime { get; set; }
        public long? EndTime { get; set; }
    }

    public class AliexpressLogisticsQureywlbdomesticlogisticscompanyRequest : QimenCloudRequest<AliexpressLogisticsQureywlbdomesticlogisticscompanyResponse>
    {
    }

    public class AliexpressLogisticsQuerytrackingresultRequest : QimenCloudRequest<AliexpressLogisticsQuerytrackingresultResponse>
    {
        public string LogisticsNo { get; set; }
        public string Origin { get; set; }
        public string OutRef { get; set; }
        public string ServiceName { get; set; }
        public string ToArea { get; set; }
    }

    public class AliexpressLogisticsGetfieldinfoforprintRequest : QimenCloudRequest<AliexpressLogisticsGetfieldinfoforprintResponse>
    {
        public long? LogisticsNo { get; set; }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressLogisticsServiceQueryResponse : QimenCloudResponse
    {
        public ResultResponseDomain ResultResponse { get; set; }

        public class ResultResponseDomain
        {
            public List<AeopOnlineLogisticsServiceResultDomain> ResultList { get; set; }
        }

        public class AeopOnlineLogisticsServiceResultDomain
        {
            public string LogisticsServiceId { get; set; }
            public string LogisticsServiceName { get; set; }
            public string TrialResult { get; set; }
            public string LogisticsTimeliness { get; set; }
            public string DeliveryAddress { get; set; }
            public string WarehouseName { get; set; }
            public bool IsExpressLogisticsService { get; set; }
        }
    }

    public class AliexpressLogisticsQuerylogisticsorderdetailResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string TotalPage { get; set; }
            public List<AeopLogisticsOrderDetailDTODomain> ResultList { get; set; }
        }

        public class AeopLogisticsOrderDetailDTODomain
        {
            public long LogisticsOrderId { get; set; }
            public long TradeOrderId { get; set; }
            public string LogisticsStatus { get; set; }
            public string InternationalLogisticsType { get; set; }
            public string InternationalLogisticsNum { get; set; }
            public string OutOrderCode { get; set; }
            public string ChannelCode { get; set; }
            public MoneyDomain LogisticsFee { get; set; }
            public List<MoneyDomain> LogisticsFeeList { get; set; }
        }

        public class MoneyDomain
        {
            public string Amount { get; set; }
            public string Cent { get; set; }
            public string CurrencyCode { get; set; }
        }
    }

    public class CainiaoGlobalLogisticsCarrierQuerylistResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public DataDomain Data { get; set; }
        }

        public class DataDomain
        {
            public List<CourierDomain> CourierList { get; set; }
        }

        public class CourierDomain
        {
            public string CourierCode { get; set; }
            public string CourierName { get; set; }
        }
    }

    public class AliexpressLogisticsGetprintinfosResponse : QimenCloudResponse
    {
        /// <summary>The label answer as JSON text; its "body" holds the label in Base64.</summary>
        public string Result { get; set; }
    }

    public class AliexpressLogisticsGetannouncementResponse : QimenCloudResponse
    {
        public ResultdataDomain Resultdata { get; set; }

        public class ResultdataDomain
        {
            public List<AnnouncementDomain> ResultList { get; set; }
        }

        public class AnnouncementDomain
        {
            public string Title { get; set; }
            public string Url { get; set; }
            public string Description { get; set; }
            public string Cover { get; set; }
            public string PublishTime { get; set; }
        }
    }

    public class AliexpressLogisticsQureywlbdomesticlogisticscompanyResponse : QimenCloudResponse
    {
        public List<AeopWlDomesticLogisticsCompanyDTODomain> ResultList { get; set; }

        public class AeopWlDomesticLogisticsCompanyDTODomain
        {
            public long CompanyId { get; set; }
            public string Name { get; set; }
            public string CompanyCode { get; set; }
        }
    }

    public class AliexpressLogisticsQuerytrackingresultResponse : QimenCloudResponse
    {
        public List<AeopLogisticsEventDomain> Details { get; set; }

        public class AeopLogisticsEventDomain
        {
            public string EventDate { get; set; }
            public string EventDesc { get; set; }
        }
    }

    public class AliexpressLogisticsGetfieldinfoforprintResponse : QimenCloudResponse
    {
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public string PresortingCode { get; set; }
            public bool PrintPresorting { get; set; }
            public string ZoningCode { get; set; }
        }
    }
}
