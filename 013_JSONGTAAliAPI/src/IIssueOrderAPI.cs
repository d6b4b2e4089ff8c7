using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 处理纠纷 API
    /// </summary>
    public interface IIssueOrderAPI
    {
        /// <summary>
        /// 查询纠纷详细
        /// </summary>
        /// <param name="issue"></param>
        void QueryIssueDetail(AliIssueInfo issue);

        /// <summary>
        /// 查询纠纷列表
        /// </summary>
        /// <param name="currentPage"></param>
        /// <param name="totalPage"></param>
        /// <param name="currentShop"></param>
        /// <param name="issueStatus"></param>
        /// <param name="orderID"></param>
        /// <param name="buyerLoginId"></param>
        /// <returns></returns>
        AliIssueInfo[] QueryIssueList(int currentPage, out int totalPage, OnlineShop currentShop, AliIssueStatusEnum issueStatus, long? orderID = null, string buyerLoginId = null);

        /// <summary>
        /// 同意纠纷解决方案
        /// </summary>
        /// <param name="issueId"></param>
        /// <param name="buyerShopIdentity"></param>
        /// <param name="returnAddressId"></param>
        /// <param name="solutionId"></param>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        bool SellerAgreeIssue(long issueId
                              , string buyerShopIdentity
                              , long? returnAddressId
                              , long solutionId
                              , OnlineShop currentShop);

        /// <summary>
        /// 保存解决方案
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="isAdd">true:新增 false:修改</param>
        /// <param name="buyerLoginId">买家登录名</param>
        /// <param name="issueId">issueId</param>
        /// <param name="buyerSolutionId">(修改专用)买家解决方案ID</param>
        /// <param name="modifySellerSolutinId">(修改专用)卖家解决方案ID</param>
        /// <param name="refundAmount">退款金额(币种:￥)</param>
        /// <param name="refundCurrency">退款币种</param>
        /// <param name="solutionContext">方案描述</param>
        /// <param name="addSolutionType">新增方案类型</param>
        /// <param name="returnGoodAddressId"></param>
        /// <returns></returns>
        bool SolutionSave(OnlineShop currentShop, bool isAdd, string buyerLoginId, long issueId, long? buyerSolutionId, long? modifySellerSolutinId, double refundAmount, string refundCurrency, string solutionContext, AliIssueSolutionType addSolutionType, long? returnGoodAddressId);

        /// <summary>
        /// 上传纠纷图片
        /// </summary>
        /// <param name="issueId"></param>
        /// <param name="buyerLoginId"></param>
        /// <param name="imageUrl"></param>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        bool UploadIssueImage(long issueId, string buyerLoginId, string imageUrl, OnlineShop currentShop);
    }
}
