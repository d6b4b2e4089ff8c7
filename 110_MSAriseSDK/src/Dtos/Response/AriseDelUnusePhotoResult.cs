/*
 * Result of AriseImage.DelUnusePhoto; the nested Info carries is_success plus an error code and
 * message.
 */
namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseDelUnusePhotoResult
	{
		public Info result { get; set; }
		public class Info
		{
			public string error_message { get; set; }
			public long error_code { get; set; }
			public bool is_success { get; set; }
		}
	}
}
