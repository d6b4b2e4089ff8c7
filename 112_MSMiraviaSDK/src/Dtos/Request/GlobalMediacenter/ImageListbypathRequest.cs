/*
 * Path names are sent as one JSON array when flattened into parameters.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class ImageListbypathRequest
  {
    public string[] path_name_list
    {
      get;
      set;
    }
  }
}
