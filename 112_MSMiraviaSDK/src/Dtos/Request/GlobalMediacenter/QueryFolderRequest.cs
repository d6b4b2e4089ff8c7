/*
 * Carries one folder id; an unset id goes out as 0.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class QueryFolderRequest
  {
    public long folder_id
    {
      get;
      set;
    }
  }
}
