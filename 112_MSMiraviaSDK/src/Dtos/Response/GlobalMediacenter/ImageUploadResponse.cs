/*
 * Upload response; everything returned sits under the result key.
 */
namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	public class ImageUploadResponse
	{
		public ImageUploadResult result { get; set; }
	}
}
