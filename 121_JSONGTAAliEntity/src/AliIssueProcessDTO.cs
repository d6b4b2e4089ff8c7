using System;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A solution proposed in a dispute.
    /// </summary>
    public class AliIssueProcessDTO
    {
        public AliIssueProcessDTO()
        {
        }

        /// <summary>
        /// Links the solution to its dispute; IssueID is not taken from it and stays 0 until set.
        /// </summary>
        public AliIssueProcessDTO(AliIssueInfo issue)
        {
            OwnIssue = issue;
        }

        public DateTime? BuyerAcceptTime { get; set; }

        public long BuyerAliid { get; set; }

        public string Content { get; set; }

        public DateTime GmtCreate { get; set; }

        public DateTime GmtModified { get; set; }

        public long Id { get; set; }

        public bool IsDefault { get; set; }

        public long IssueID { get; set; }

        public long LogisticsFeeAmount { get; set; }

        public string LogisticsFeeAmountCurrency { get; set; }

        public MenberType LogisticsFeeBearRole { get; set; }

        public long OrderId { get; set; }

        public DateTime? ReachedTime { get; set; }

        public string ReachedType { get; set; }

        public AliIssueMoney RefundMoney { get; set; }

        public AliIssueMoney RefundMoneyPost { get; set; }

        public DateTime? SellerAcceptTime { get; set; }

        public long SellerAliid { get; set; }

        public MenberType SolutionOwner { get; set; }

        public string SolutionType { get; set; }

        public string Status { get; set; }

        public long Version { get; set; }

        /// <summary>
        /// Not serialized, so writing an issue with its solution lists does not loop back into the
        /// issue; after reading JSON this is null.
        /// </summary>
        [JsonIgnore]
        public AliIssueInfo OwnIssue { get; set; }
    }
}
