/*
 * Channel and image id; an unset id is still sent, as 0.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class ImageChannelTransferRequest
  {
    public string channel
    {
      get;
      set;
    }

    public long id
    {
      get;
      set;
    }
  }
}
