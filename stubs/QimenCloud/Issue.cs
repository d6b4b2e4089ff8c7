// Stand-in for the Qimen cloud gateway SDK's dispute calls (list, detail, agree, save a solution,
// upload evidence): only the fields their callers use.
using System.Collections.Generic;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace QimenCloud.Api.scene6h9hgk3463.Request
{
    public class AliexpressIssueIssuelistGetRequest : QimenCloudRequest<AliexpressIssueIssuelistGetResponse>
    {
        public IssueApiListQueryDtoDomain QueryDto_ { get; set; }

        public class IssueApiListQueryDtoDomain
        {
            public long? CurrentPage { get; set; }
            public long? PageSize { get; set; }
            public string BuyerLoginId { get; set; }
            public long? OrderNo { get; set; }
            public string IssueStatus { get; set; }
        }
    }

    public class AliexpressIssueDetailGetRequest : QimenCloudRequest<AliexpressIssueDetailGetResponse>
    {
        public long? IssueId { get; set; }
        public string BuyerLoginId { get; set; }
    }

    public class AliexpressIssueSolutionAgreeRequest : QimenCloudRequest<AliexpressIssueSolutionAgreeResponse>
    {
        public string BuyerLoginId { get; set; }
        public long? IssueId { get; set; }
        public long? SolutionId { get; set; }
        public long? ReturnAddressId { get; set; }
    }

    public class AliexpressIssueImageUploadRequest : QimenCloudRequest<AliexpressIssueImageUploadResponse>
    {
        public string BuyerLoginId { get; set; }
        public string IssueId { get; set; }
        public string Extension { get; set; }
        /// <summary>The object-storage key of the picture.</summary>
        public string ImageFile { get; set; }
    }

    public class AliexpressIssueSolutionSaveRequest : QimenCloudRequest<AliexpressIssueSolutionSaveResponse>
    {
        public SellerAddOrModifySolutionDtoDomain ParamDto_ { get; set; }

        public class SellerAddOrModifySolutionDtoDomain
        {
            public bool? AddSellerSolution { get; set; }
            public string AddSolutionType { get; set; }
            public string BuyerLoginId { get; set; }
            public long? BuyerSolutionId { get; set; }
            public long? IssueId { get; set; }
            public long? ModifySellerSolutionId { get; set; }
            public string RefundAmount { get; set; }
            public string RefundAmountCurrency { get; set; }
            public string SolutionContext { get; set; }
            public long? ReturnGoodAddressId { get; set; }
        }
    }
}

namespace QimenCloud.Api.scene6h9hgk3463.Response
{
    public class AliexpressIssueIssuelistGetResponse : QimenCloudResponse
    {
        public long TotalItem { get; set; }
        public List<IssueApiIssueDtoDomain> DataList { get; set; }

        public class IssueApiIssueDtoDomain
        {
            public long IssueId { get; set; }
            public long OrderId { get; set; }
            public long ParentOrderId { get; set; }
            public string BuyerLoginId { get; set; }
            public string IssueStatus { get; set; }
            public string GmtCreate { get; set; }
            public string GmtModified { get; set; }
            public string ReasonChinese { get; set; }
            public string ReasonEnglish { get; set; }
        }
    }

    public class AliexpressIssueDetailGetResponse : QimenCloudResponse
    {
        public IssueApiIssueDetailDtoDomain ResultObject { get; set; }

        public class IssueApiIssueDetailDtoDomain
        {
            public long OrderId { get; set; }
            public long ParentOrderId { get; set; }
            public string IssueStatus { get; set; }
            public string GmtCreate { get; set; }
            public string ProductName { get; set; }
            public string ProductPrice { get; set; }
            public bool? AfterSaleWarranty { get; set; }
            public string BuyerReturnLogisticsCompany { get; set; }
            public string BuyerReturnNo { get; set; }
            public string RefundMoneyMax { get; set; }
            public string RefundMoneyMaxLocal { get; set; }
            public string RefundMoneyMaxCurrency { get; set; }
            public List<SolutionApiDtoDomain> BuyerSolutionList { get; set; }
            public List<SolutionApiDtoDomain> SellerSolutionList { get; set; }
            public List<SolutionApiDtoDomain> PlatformSolutionList { get; set; }
        }

        public class SolutionApiDtoDomain
        {
            public long Id { get; set; }
            public long IssueId { get; set; }
            public long OrderId { get; set; }
            public long Version { get; set; }
            public string GmtCreate { get; set; }
            public string GmtModified { get; set; }
            public string RefundMoney { get; set; }
            public string RefundMoneyCurrency { get; set; }
            public string RefundMoneyPost { get; set; }
            public string RefundMoneyPostCurrency { get; set; }
            public bool IsDefault { get; set; }
            public string Content { get; set; }
            public string LogisticsFeeBearRole { get; set; }
            public string SolutionType { get; set; }
            public string Status { get; set; }
            public string ReachedType { get; set; }
            public string ReachedTime { get; set; }
            public string BuyerAcceptTime { get; set; }
            public string SellerAcceptTime { get; set; }
            public long LogisticsFeeAmount { get; set; }
            public string LogisticsFeeAmountCurrency { get; set; }
        }
    }

    public class AliexpressIssueSolutionAgreeResponse : QimenCloudResponse
    {
        public bool ResultObject { get; set; }
    }

    public class AliexpressIssueImageUploadResponse : QimenCloudResponse
    {
        public bool ResultObject { get; set; }
    }

    public class AliexpressIssueSolutionSaveResponse : QimenCloudResponse
    {
        public bool ResultObject { get; set; }
    }
}
