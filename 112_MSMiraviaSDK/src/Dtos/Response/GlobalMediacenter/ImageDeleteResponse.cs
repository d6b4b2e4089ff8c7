/*
 * Delete response whose result carries only the shared success and error fields.
 */
namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	public class ImageDeleteResponse
	{
		public GlobalMediacenterResult result { get; set; }
	}
}
