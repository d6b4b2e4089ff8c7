/*
 * List query with optional creation-time bounds: null bounds are left out, while page_size,
 * current_page and channel_seller_id go out as 0 if unset.
 */
namespace MS.Miravia.SDK.Dtos.Request.Order
{
  public class MiraviaOrderQueryListRequest
  {
    public long? create_time_start
    {
      get;
      set;
    }

    public long? create_time_end
    {
      get;
      set;
    }

    public string order_status
    {
      get;
      set;
    }

    public int page_size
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

    public long current_page
    {
      get;
      set;
    }
  }
}
