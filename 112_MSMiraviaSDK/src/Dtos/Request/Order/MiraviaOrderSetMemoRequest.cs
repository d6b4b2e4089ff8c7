/*
 * Order id, channel and seller, plus the memo text; a null memo is left out when flattened.
 */
namespace MS.Miravia.SDK.Dtos.Request.Order
{
  public class MiraviaOrderSetMemoRequest
  {
    public long trade_order_id
    {
      get;
      set;
    }

    public string open_channel
    {
      get;
      set;
    }

    public long channel_seller_id
    {
      get;
      set;
    }

    public string memo
    {
      get;
      set;
    }
  }
}
