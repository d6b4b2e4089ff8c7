/*
 * Has no properties, so flattening it into API parameters adds none.
 */
namespace MS.Miravia.SDK.Dtos.Request.GlobalMediacenter
{
  public class GetBaseinfoRequest
  {
  }
}
