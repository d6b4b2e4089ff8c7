/*
 * Order id, channel and seller; the two long ids are sent as 0 when unset.
 */
namespace MS.Miravia.SDK.Dtos.Request.Order
{
  public class MiraviaOrderQueryDetailRequest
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
  }
}
