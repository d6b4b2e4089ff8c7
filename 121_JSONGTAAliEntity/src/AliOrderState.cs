/*
 * An order's platform state, including an All value for filtering and a tbd value. The members get
 * numbers in declaration order, starting from None.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An order's state on the platform.
    /// </summary>
    public enum AliOrderState
    {
        /// <summary>
        /// Zero is the default of an unset field, so an order whose state was never assigned reads
        /// as None.
        /// </summary>
        None = 0,
        All,
        tbd,
        PLACE_ORDER_SUCCESS,
        IN_CANCEL,
        WAIT_SELLER_SEND_GOODS,
        SELLER_PART_SEND_GOODS,
        WAIT_BUYER_ACCEPT_GOODS,
        FUND_PROCESSING,
        IN_ISSUE,
        IN_FROZEN,
        WAIT_SELLER_EXAMINE_MONEY,
        RISK_CONTROL,
        FINISH,
        WAIT_BUYER_PAY,
        TRADE_CLOSED,
        WAIT_BUYER_CONFIRM_GOODS,
        WAIT_CONFIRM_GOODS,
        WAIT_CONFIRM_GOODS_RECEIPT,
        FINISHED
    }
}
