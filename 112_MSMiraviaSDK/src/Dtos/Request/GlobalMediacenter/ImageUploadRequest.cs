/*
 * File name, raw bytes and folder id; flattening serializes the byte array as one base64 JSON
 * string.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class ImageUploadRequest
  {
    public string origin_file_name
    {
      get;
      set;
    }

    public byte[] content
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
