/*
 * Wraps the after-sale issue (dispute) calls of a Qimen client for one online shop: listing
 * issues, loading one issue's detail and solutions, agreeing to a solution, uploading an evidence
 * image and adding or modifying a seller solution. Each public method gets a client from
 * ApiHelper.GetQmApi for the shop and builds its request with one of the private Get*Para helpers.
 * Once a request is sent, it logs the request and response and passes the response to
 * ApiHelper.HandleError before reading results. QueryIssueList returns new AliIssueInfo objects,
 * while QueryIssueDetail fills in an AliIssueInfo the caller already holds, such as one from the
 * list.
 */
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using MS.Qm.Sdk;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.BasicLibrary;
namespace JSON.GTA.Ali.API
{
    public class IssueOrderAPI : IIssueOrderAPI
    {

        /// <summary>
        /// Used both as the page size sent to the service and as the divisor when QueryIssueList
        /// computes totalPage, so the two always agree.
        /// </summary>
        public const int DefaultPageSize = 50;
        /// <summary>
        /// Sent as the extension of every uploaded image, whatever format the source URL actually
        /// points to.
        /// </summary>
        private const string DefaultImageExtensionName = "jpg";
        #region Redmine 50120  售后相关实现
        /// <summary>
        /// The status goes out as the lowercased enum name, e.g. WaitSellerClose becomes
        /// "waitsellerclose"; orderID and buyerLoginId are passed through as null when the caller
        /// omits them.
        /// </summary>
        private AliexpressIssueIssuelistGetRequest GetQueryPara(int currentPage, string shopId, AliIssueStatusEnum issueStatus, long? orderID = null, string buyerLoginId = null)
        {
            var request = new AliexpressIssueIssuelistGetRequest
            {
                Id = shopId,
                QueryDto_ = new AliexpressIssueIssuelistGetRequest.IssueApiListQueryDtoDomain
                {
                    CurrentPage = currentPage, //当前页
                    PageSize = DefaultPageSize, //每页条数
                    BuyerLoginId = buyerLoginId,
                    OrderNo = orderID,
                    IssueStatus = issueStatus.ToString().ToLower()
                }               
            };
            return request;
        }

        private AliexpressIssueDetailGetRequest GetDetailPara(string shopIdentity, string buyerId, long issueId)
        {
            return new AliexpressIssueDetailGetRequest
            {
                Id = shopIdentity,
                IssueId = issueId,
                BuyerLoginId = buyerId
            };
        }
        /// <summary>
        /// returnAddressId stays nullable and is copied as given; the seller's shop identity goes
        /// in Id and the buyer's login in BuyerLoginId.
        /// </summary>
        private AliexpressIssueSolutionAgreeRequest GetAgreePara(long issueId, string buyerShopIdentity, long? returnAddressId, long solutionId, string shopIdentity)
        {
            return new AliexpressIssueSolutionAgreeRequest 
            {
                Id = shopIdentity,
                BuyerLoginId = buyerShopIdentity,
                IssueId = issueId,
                SolutionId = solutionId,
                ReturnAddressId = returnAddressId
            };
        }
        /// <summary>
        /// ImageFile carries the OSS key the image was stored under, not the original URL, and the
        /// issue id is sent as a string.
        /// </summary>
        private AliexpressIssueImageUploadRequest GetUploadPara(long issueId, string buyerLoginId, string extension,
            string ossFileKey, string shopIdentity)
        {
            return new AliexpressIssueImageUploadRequest
            {
                BuyerLoginId = buyerLoginId,
                Extension = extension,
                Id = shopIdentity,
                IssueId = issueId.ToString(),
                ImageFile = ossFileKey
            };
        }
        /// <summary>
        /// The refund amount is sent as text with two decimals, e.g. 12.5 becomes "12.50". An empty
        /// addSolutionType means SolutionSave was given AliIssueSolutionType.None.
        /// </summary>
        private AliexpressIssueSolutionSaveRequest GetSavePara(string shopIdentity, bool isAdd, string buyerLoginId, long issueId, long? buyerSolutionId, long? modifySellerSolutinId, double refundAmount, string refundCurrency, string solutionContext, string addSolutionType, long? returnGoodAddressId)
        {
            var request = new AliexpressIssueSolutionSaveRequest
            {
                Id = shopIdentity,
                ParamDto_ = new AliexpressIssueSolutionSaveRequest.SellerAddOrModifySolutionDtoDomain
                {
                    AddSellerSolution = isAdd,
                    AddSolutionType = addSolutionType,
                    BuyerLoginId = buyerLoginId,
                    BuyerSolutionId = buyerSolutionId,
                    IssueId = issueId,
                    ModifySellerSolutionId = modifySellerSolutinId,
                    RefundAmount = refundAmount.ToString("0.00"),
                    RefundAmountCurrency = refundCurrency,
                    SolutionContext = solutionContext,
                    ReturnGoodAddressId = returnGoodAddressId
                }
            };
            return request;
        }

        #endregion

        #region IIssueOrderAPI 成员

        /// <summary>
        /// Fetches one page of issues for the shop and reports the page count through totalPage,
        /// which is set even when the page holds no issues.
        /// </summary>
        public AliIssueInfo[] QueryIssueList(int currentPage, out int totalPage, OnlineShop currentShop, AliIssueStatusEnum issueStatus, long? orderID = null, string buyerLoginId = null)
        {
            QimenTools tools = ApiHelper.GetQmApi(currentShop);
            AliexpressIssueIssuelistGetRequest request = GetQueryPara(currentPage, currentShop.ShopIdentity, issueStatus, orderID, buyerLoginId);
            var response = tools.IssueIssuelistGet(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, currentShop);
            // Rounds up to whole pages: 101 items gives (101 + 49) / 50 = 3 pages, 100 gives 2,
            // and 0 gives 0.
            totalPage = ((int)response.TotalItem + DefaultPageSize - 1) / DefaultPageSize;
            // An empty or missing data list yields an empty array rather than null.
            if (response.DataList == null || !response.DataList.Any())
                return new AliIssueInfo[0];
            return response.DataList.Select(item =>
                {                    
                    return new AliIssueInfo(currentShop)
                    {
                        BuyerID = item.BuyerLoginId,
                        IssueID = item.IssueId,
                        GmtCreate = item.GmtCreate.ToDateTime(DateTime.Now),
                        GmtModified = item.GmtModified.ToDateTime(DateTime.Now),
                        IssueStatus = IssueStatusConverter(item.IssueStatus),
                        OrderID = item.ParentOrderId,
                        ChildOrderID = item.OrderId,
                        ReasonChinese = item.ReasonChinese,
                        ReasonEnglish = item.ReasonEnglish
                    };
                }).ToArray();
        }

        private AliIssueStatusEnum IssueStatusConverter(string issueStatus)
        {
            // The service's status strings do not all match enum names. ARBITRATION and
            // ACCEPTISSUE are mapped by hand. Every other value must match an AliIssueStatusEnum
            // member, ignoring case, or Enum.Parse throws. A null status throws on ToUpper.
            if (issueStatus.ToUpper() == "ARBITRATION")
                return AliIssueStatusEnum.WaitSellerClose;
            if (issueStatus.ToUpper() == "ACCEPTISSUE")
                return AliIssueStatusEnum.WaitBuyerResponse;
            return (AliIssueStatusEnum)System.Enum.Parse(typeof(AliIssueStatusEnum), issueStatus, true);
        }

        /// <summary>
        /// Mutates the given issue in place and returns nothing; issue.CurrentShop, BuyerID and
        /// IssueID must already be set, because they form the request.
        /// </summary>
        public void QueryIssueDetail(AliIssueInfo issue)
        {
            QimenTools tools = ApiHelper.GetQmApi(issue.CurrentShop);         
            var request = GetDetailPara(issue.CurrentShop.ShopIdentity,issue.BuyerID, issue.IssueID);
            var response = tools.IssueDetailGet(request);
            ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
            ApiHelper.HandleError(response, issue.CurrentShop);
            if (response != null)
            {
                var result = response.ResultObject;
                // Falls back to the child order when the service reports no parent, e.g.
                // ParentOrderId 0 and OrderId 8001 gives 8001.
                issue.OrderID = result.ParentOrderId == 0 ? result.OrderId : result.ParentOrderId;
                issue.IssueStatus = IssueStatusConverter(result.IssueStatus);
                issue.GmtCreate = result.GmtCreate.ToDateTime(DateTime.Now);
                issue.ProductName = result.ProductName;
                issue.ProductAmount = result.ProductPrice.ToDouble();
                issue.AfterSaleWarranty = result.AfterSaleWarranty;
                issue.BuyerReturnLogisticsCompany = result.BuyerReturnLogisticsCompany;
                issue.BuyerReturnLogisticsLpNo = result.BuyerReturnNo;
                issue.LimitRefundAmount = result.RefundMoneyMax.ToDouble();
                issue.LimitRefundLocalAmount = result.RefundMoneyMaxLocal.ToDouble();
                issue.LimitRefundAmountCurrencyCode = result.RefundMoneyMaxCurrency;
                // GetSolutionList never returns null here, so the FirstOrDefault lookups below can
                // run on these lists without null checks.
                issue.BuyerSolutionList = GetSolutionList(result.BuyerSolutionList, issue, MenberType.Buyer);
                issue.SellerSolutionList = GetSolutionList(result.SellerSolutionList, issue, MenberType.Seller);
                issue.PlatformSolutionList = GetSolutionList(result.PlatformSolutionList, issue, MenberType.SystemUser);
                // The actual refund is only filled in for succeeded issues; otherwise
                // ActualRefundAmount keeps whatever value it had.
                if (issue.IssueStatus == AliIssueStatusEnum.IssueSuccess)
                {
                    var buyerSolution = issue.BuyerSolutionList.FirstOrDefault(t => t.Status == "reached");//买家提供的纠纷方案
                    var sellerSolution = issue.SellerSolutionList.FirstOrDefault(t => t.Status == "reached");//卖家提供的纠纷方案
                    var platformSolution = issue.PlatformSolutionList.FirstOrDefault(t => t.Status == "reached");//平台提供的纠纷方案
                    // The three checks run in order and each overwrites the last, so a reached
                    // platform solution wins over a seller one, which wins over a buyer one. For
                    // example, buyer reached 10 and platform reached 8 gives 8. With none reached,
                    // the amount is left unchanged.
                    if (buyerSolution != null)
                    {
                        issue.ActualRefundAmount = buyerSolution.RefundMoneyPost.Amount;
                    }
                    if (sellerSolution != null)
                    {
                        issue.ActualRefundAmount = sellerSolution.RefundMoneyPost.Amount;
                    }
                    if (platformSolution != null)
                    {
                        issue.ActualRefundAmount = platformSolution.RefundMoneyPost.Amount;
                    }
                }
            }
        }

        /// <summary>
        /// Converts one party's solutions into DTOs tagged with memberType as owner; a null or
        /// empty input gives an empty array.
        /// </summary>
        private AliIssueProcessDTO[] GetSolutionList(List<AliexpressIssueDetailGetResponse.SolutionApiDtoDomain> solutions, AliIssueInfo issue, MenberType memberType)
        {
            var list = new List<AliIssueProcessDTO>();
            if (solutions != null && solutions.Count() != 0)
            {
                foreach (var item in solutions)
                {
                    var dto = new AliIssueProcessDTO(issue);
                    dto.Id = item.Id;
                    dto.GmtCreate = item.GmtCreate.ToDateTime(DateTime.Now);
                    dto.GmtModified = item.GmtModified.ToDateTime(DateTime.Now);
                    // The service's version is narrowed to int.
                    dto.Version = (int)item.Version;
                    dto.OrderId = item.OrderId;
                    dto.IssueID = item.IssueId;
                    dto.RefundMoney = new AliIssueMoney(item.RefundMoney.ToDouble(), item.RefundMoneyCurrency);
                    dto.RefundMoneyPost = new AliIssueMoney(item.RefundMoneyPost.ToDouble(), item.RefundMoneyPostCurrency);
                    dto.IsDefault = item.IsDefault;
                    dto.SolutionOwner = memberType;
                    dto.Content = item.Content;
                    MenberType messageSendUserRole;
                    // The fee bearer role is parsed case-insensitively into MenberType; a value
                    // that does not parse leaves LogisticsFeeBearRole at its default.
                    if (Enum.TryParse(item.LogisticsFeeBearRole, true, out messageSendUserRole))
                    {
                        dto.LogisticsFeeBearRole = messageSendUserRole;
                    }
                    dto.SolutionType = item.SolutionType;
                    // Time fields are parsed only when present, so an absent time leaves the DTO's
                    // property unset instead of failing on an empty string.
                    if (!string.IsNullOrEmpty(item.ReachedTime))
                        dto.ReachedTime = item.ReachedTime.ToDateTime();

                    dto.Status = item.Status;
                    dto.ReachedType = item.ReachedType;
                    if (!string.IsNullOrEmpty(item.BuyerAcceptTime))
                        dto.BuyerAcceptTime = item.BuyerAcceptTime.ToDateTime();
                    if (!string.IsNullOrEmpty(item.SellerAcceptTime))
                        dto.SellerAcceptTime = item.SellerAcceptTime.ToDateTime();
                    dto.LogisticsFeeAmount = item.LogisticsFeeAmount;
                    dto.LogisticsFeeAmountCurrency = item.LogisticsFeeAmountCurrency;
                    list.Add(dto);
                }
            }
            return list == null ? null : list.ToArray();
        }

        /// <summary>
        /// Accepts the given solution on the issue and returns the service's boolean result.
        /// GetQmApi runs outside the try, so its errors are not converted.
        /// </summary>
        public bool SellerAgreeIssue(long issueId, string buyerShopIdentity, long? returnAddressId, long solutionId, OnlineShop currentShop)
        {
            QimenTools tools = ApiHelper.GetQmApi(currentShop);
            try
            {
                var request = GetAgreePara(issueId, buyerShopIdentity, returnAddressId, solutionId, currentShop.ShopIdentity);
                var response = tools.IssueSolutionAgree(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, currentShop);
                return response.ResultObject;
            }
            catch (QimenSysException ex)
            {
                // Qimen system errors are converted to AliApiException carrying the API name, the
                // service code and its message.
                throw new JSON.GTA.Exceptions.AliApiException("IssueSolutionAgree", ex.Code, ex.Message);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Two steps: the image at imageUrl is first copied to OSS, then the issue upload
        /// references it by its OSS key. If the OSS copy fails, false is returned and no issue API
        /// call is made.
        /// </summary>
        public bool UploadIssueImage(long issueId, string buyerLoginId, string imageUrl, OnlineShop currentShop)
        {
            QimenTools tools = ApiHelper.GetQmApi(currentShop);
            try
            {
                // Shop identity plus a fresh GUID gives a key that differs on every call, e.g.
                // "shopA-" followed by a new GUID, so repeated uploads do not collide.
                var ossFileKey = currentShop.ShopIdentity + "-" + Guid.NewGuid().ToString();
                if (ApiHelper.UploadImageToOss(ossFileKey, imageUrl))
                {
                    var request = GetUploadPara(issueId, buyerLoginId, DefaultImageExtensionName, ossFileKey, currentShop.ShopIdentity);
                    var response = tools.IssueImageUpload(request);
                    ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                    ApiHelper.HandleError(response, currentShop);
                    return response.ResultObject;
                }
                return false;
               
            }
            catch (QimenSysException ex)
            {
                // Only Qimen system errors are converted here; any other exception, including one
                // from the OSS step, propagates unchanged.
                throw new JSON.GTA.Exceptions.AliApiException("IssueImageUpload", ex.Code, ex.Message);
            }
        }

        /// <summary>
        /// Adds a seller solution or modifies one depending on isAdd, and returns the service's
        /// boolean result; the ids that do not apply to the chosen case can be passed as null.
        /// </summary>
        public bool SolutionSave(OnlineShop currentShop, bool isAdd, string buyerLoginId, long issueId, long? buyerSolutionId, long? modifySellerSolutinId, double refundAmount, string refundCurrency, string solutionContext, AliIssueSolutionType addSolutionType, long? returnGoodAddressId)
        {
            QimenTools tools = ApiHelper.GetQmApi(currentShop);
            try
            {
                string solutionType = string.Empty;
                // None is sent as an empty string; any other value is sent as its enum name, e.g.
                // a member named Refund would be sent as "Refund".
                if (addSolutionType != AliIssueSolutionType.None)
                {
                    solutionType = addSolutionType.ToString();
                }
                var request = GetSavePara(currentShop.ShopIdentity, isAdd, buyerLoginId, issueId, buyerSolutionId, modifySellerSolutinId, refundAmount, refundCurrency, solutionContext, solutionType, returnGoodAddressId);
                var response = tools.IssueSolutionSave(request);
                ApiHelper.LoggerInfo(request.GetApiName(), request.GetParameters(), response);
                ApiHelper.HandleError(response, currentShop);
                return response.ResultObject;
            }
            catch (QimenSysException ex)
            {
                // Qimen system errors become AliApiException tagged with this API's name; other
                // exceptions propagate unchanged.
                throw new JSON.GTA.Exceptions.AliApiException("IssueSolutionSave", ex.Code, ex.Message);
            }
        }
        #endregion
    }
}
