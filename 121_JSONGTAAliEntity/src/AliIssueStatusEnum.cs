namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A dispute's state.
    /// </summary>
    public enum AliIssueStatusEnum
    {
        /// <summary>
        /// Values count up from None = 0, so inserting one renumbers all later ones.
        /// </summary>
        None = 0,
        WaitSellerConfirmRefund,
        WaitBuyerResponse,
        WaitSellerClose,
        IssueSuccess,
        IssueCancel
    }
}
