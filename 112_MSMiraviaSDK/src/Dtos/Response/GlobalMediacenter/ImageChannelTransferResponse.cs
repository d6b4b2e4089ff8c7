/*
 * Channel image transfer response. The result adds the channel image URL to the shared status
 * fields.
 */
namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
	public class ImageChannelTransferResponse
	{
		public ImageChannelTransferResult result { get; set; }
	}

	public class ImageChannelTransferResult : GlobalMediacenterResult
	{
		/// <summary>
		/// 渠道图片url
		/// </summary>
		public string channel_image_url { get; set; }
	}
}
