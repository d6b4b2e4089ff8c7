// Stand-in for the Qimen cloud gateway SDK's order calls (order list, order detail, receiver
// decryption, receipt info, order evaluations): only the fields their callers use.
using System.Collections.Generic;
using QimenCloud.Api.sceneqimen.Response;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.sceneqimen.Request
{
    public class AliexpressTradeFindorderlistqueryRequest : QimenCloudRequest<AliexpressTradeFindorderlistqueryResponse>
    {
        public OrderListRequestDomain Param1_ { get; set; }

        public class OrderListRequestDomain
        {
            public string OrderStatus { get; set; }
            public long? Page { get; set; }
            public long? PageSize { get; set; }
            public string CreateDateStart { get; set; }
            public string CreateDateEnd { get; set; }
            public string ModifiedDateStart { get; set; }
            public string ModifiedDateEnd { get; set; }
        }
    }

    public class AliexpressTradeRedefiningFindorderreceiptinfoRequest : QimenCloudRequest<AliexpressTradeRedefiningFindorderreceiptinfoResponse>
    {
        public TpOpenSingleOrderQueryDomain Param1_ { get; set; }

        public class TpOpenSingleOrderQueryDomain
        {
            public long? OrderId { get; set; }
        }
    }
}

namespace QimenCloud.Api.sceneqimen.Response
{
    public class AliexpressTradeFindorderlistqueryResponse : QimenCloudResponse
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public ResultDomain Result { get; set; }

        public class ResultDomain
        {
            public long TotalItem { get; set; }
            public List<OrderDomain> OrderList { get; set; }
        }

        public class OrderDomain
        {
            public long OrderId { get; set; }
            public string OrderStatus { get; set; }
            public string GmtCreate { get; set; }
            public string GmtPayTime { get; set; }
            /// <summary>Milliseconds left before the order times out.</summary>
            public long TimeoutLeftTime { get; set; }
            public MoneyDomain PayAmount { get; set; }
            public List<ProductDomain> ProductList { get; set; }
        }

        public class ProductDomain
        {
            public long ChildId { get; set; }
            public long ProductId { get; set; }
            public string ProductName { get; set; }
            public string ProductCount { get; set; }
            public string ProductUnit { get; set; }
            public string ProductImgUrl { get; set; }
            public string ProductSnapUrl { get; set; }
            public MoneyDomain ProductUnitPrice { get; set; }
            public MoneyDomain TotalProductAmount { get; set; }
            public string SkuCode { get; set; }
            public string DeliveryTime { get; set; }
            public string FreightCommitDay { get; set; }
            public string IssueStatus { get; set; }
            public string LogisticsType { get; set; }
            public string LogisticsServiceName { get; set; }
            public string Memo { get; set; }
            public string SellerSignerFirstName { get; set; }
            public string SellerSignerLastName { get; set; }
        }

        public class MoneyDomain
        {
            public string Amount { get; set; }
            public string CurrencyCode { get; set; }
        }
    }

    public class AliexpressTradeRedefiningFindorderreceiptinfoResponse : QimenCloudResponse
    {
        public TpOpenAddressDtoDomain Result { get; set; }

        public class TpOpenAddressDtoDomain
        {
            public string Oaid { get; set; }
            public string DetailAddress { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string Province { get; set; }
            public string Country { get; set; }
            public string CountryName { get; set; }
            public string Zip { get; set; }
            public string ContactPerson { get; set; }
            public string MobileNo { get; set; }
            public string PhoneCountry { get; set; }
            public string PhoneArea { get; set; }
            public string PhoneNumber { get; set; }
            public string CpfNo { get; set; }
        }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressTradeFindorderbyidRequest : QimenCloudRequest<AliexpressTradeFindorderbyidResponse>
    {
        public TpOpenSingleOrderQueryDomain Param1_ { get; set; }

        public class TpOpenSingleOrderQueryDomain
        {
            public long? OrderId { get; set; }
        }
    }

    public class AliexpressTradeSellerOrderDecryptRequest : QimenCloudRequest<AliexpressTradeSellerOrderDecryptResponse>
    {
        public string Oaid { get; set; }
        public string OrderId { get; set; }
    }

    public class AliexpressEvaluationListorderevaluationGetRequest : QimenCloudRequest<AliexpressEvaluationListorderevaluationGetResponse>
    {
        public TradeEvaluationRequestDomain TradeEvaluationRequest_ { get; set; }

        public class TradeEvaluationRequestDomain
        {
            public List<string> ParentOrderIds { get; set; }
        }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressTradeFindorderbyidResponse : QimenCloudResponse
    {
        public string PayAmountBySettlementCur { get; set; }
        public OrderDomain Result { get; set; }

        public class OrderDomain
        {
            public long Id { get; set; }
            public string OverTimeLeft { get; set; }
            public string GmtCreate { get; set; }
            public string GmtModified { get; set; }
            public string GmtPaySuccess { get; set; }
            public string GmtTradeEnd { get; set; }
            public string OrderStatus { get; set; }
            public string SellerOperatorLoginId { get; set; }
            public string SellerSignerFullname { get; set; }
            public string PaymentType { get; set; }
            public string Oaid { get; set; }
            public string IssueStatus { get; set; }
            public string LoanStatus { get; set; }
            public string FrozenStatus { get; set; }
            public string LogisticsStatus { get; set; }
            public bool IsPhone { get; set; }
            public bool Cod { get; set; }
            public MoneyDomain OrderAmount { get; set; }
            public MoneyDomain InitOderAmount { get; set; }
            public MoneyDomain SellerOrderAmount { get; set; }
            public MoneyDomain NewOrderAmount { get; set; }
            public MoneyDomain LogisticsAmount { get; set; }
            public AddressDomain ReceiptAddress { get; set; }
            public BuyerDomain BuyerInfo { get; set; }
            public RefundDomain RefundInfo { get; set; }
            public LoanDomain LoanInfo { get; set; }
            public List<ChildOrderDomain> ChildOrderList { get; set; }
            public List<LogisticInfoDomain> LogisticInfoList { get; set; }
        }

        public class MoneyDomain
        {
            public string Amount { get; set; }
            public string CurrencyCode { get; set; }
            public CurrencyDomain Currency { get; set; }
        }

        public class CurrencyDomain
        {
            public string Symbol { get; set; }
        }

        public class AddressDomain
        {
            public string DetailAddress { get; set; }
            public string Address { get; set; }
            public string Address2 { get; set; }
            public string City { get; set; }
            public string Province { get; set; }
            public string Country { get; set; }
            public string Zip { get; set; }
            public string ContactPerson { get; set; }
            public string MobileNo { get; set; }
            public string PhoneCountry { get; set; }
            public string PhoneArea { get; set; }
            public string PhoneNumber { get; set; }
            public string FaxNumber { get; set; }
        }

        public class BuyerDomain
        {
            public string LoginId { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string Country { get; set; }
        }

        public class RefundDomain
        {
            public string RefundStatus { get; set; }
        }

        public class LoanDomain
        {
            public MoneyDomain LoanAmount { get; set; }
        }

        public class ChildOrderDomain
        {
            public string ChildOrderId { get; set; }
            public long ProductId { get; set; }
            public string ProductName { get; set; }
            public string ProductCount { get; set; }
            public string ProductUnit { get; set; }
            public string ProductSnapUrl { get; set; }
            public string SnapshotSmallPhotoPath { get; set; }
            public string ProductAttributes { get; set; }
            public MoneyDomain ProductPrice { get; set; }
            public MoneyDomain InitOrderAmt { get; set; }
            public string OrderSortId { get; set; }
            public string SkuCode { get; set; }
            public string LotNum { get; set; }
            public string IssueStatus { get; set; }
            public string AfflicateFeeRate { get; set; }
            public string EscrowFeeRate { get; set; }
            public string LogisticsType { get; set; }
            public string LogisticsWarehouseType { get; set; }
            public string BuyerMemo { get; set; }
            public List<string> Tags { get; set; }
            public string SendGoodsOperator { get; set; }
            public string AlreadyTaxed { get; set; }
        }

        public class LogisticInfoDomain
        {
            public string LogisticsNo { get; set; }
            public string LogisticsTypeCode { get; set; }
            public string LogisticsServiceName { get; set; }
            public string ReceiveStatus { get; set; }
            public string GmtReceived { get; set; }
            public string GmtSend { get; set; }
        }
    }

    /// <summary>The receiver's decrypted contact; the gateway's own field names.</summary>
    public class AliexpressTradeSellerOrderDecryptResponse : QimenCloudResponse
    {
        public ResultObj result_obj { get; set; }

        public class ResultObj
        {
            public string address2 { get; set; }
            public string buyer_signer_fullname { get; set; }
            public string contact_person { get; set; }
            public string detail_address { get; set; }
            public string mobile_no { get; set; }
            public string phone_number { get; set; }
        }
    }

    public class AliexpressEvaluationListorderevaluationGetResponse : QimenCloudResponse
    {
        public List<TradeEvaluationOpenDtoDomain> TargetList { get; set; }

        public class TradeEvaluationOpenDtoDomain
        {
            public string BuyerEvaluation { get; set; }
            public string BuyerFbDate { get; set; }
            public string BuyerFeedback { get; set; }
            public string BuyerLoginId { get; set; }
            public string BuyerReply { get; set; }
            public string GmtCreate { get; set; }
            public string GmtModified { get; set; }
            public string GmtOrderComplete { get; set; }
            public string OrderId { get; set; }
            public string ParentOrderId { get; set; }
            public string ProductId { get; set; }
            public string SellerEvaluation { get; set; }
            public string SellerFbDate { get; set; }
            public string SellerFeedback { get; set; }
            public string SellerLoginId { get; set; }
            public string SellerReply { get; set; }
            public string ValidDate { get; set; }
        }
    }
}
