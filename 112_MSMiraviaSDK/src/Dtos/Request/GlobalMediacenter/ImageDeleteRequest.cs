/*
 * Carries a single image id; an unset id is 0, not absent.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class ImageDeleteRequest
  {
    public long id
    {
      get;
      set;
    }
  }
}
