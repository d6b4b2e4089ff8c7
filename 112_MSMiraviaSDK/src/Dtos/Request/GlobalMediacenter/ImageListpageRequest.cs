/*
 * Paging and folder fields; when flattened, unset values go out as 0 and are not omitted.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class ImageListpageRequest
  {
    public int page_size
    {
      get;
      set;
    }

    public long current_page
    {
      get;
      set;
    }

    public long folder_id
    {
      get;
      set;
    }
  }
}
