/*
 * Carries the access token every service here reads when building a request.
 */
namespace MS.Arise.SDK.Dtos
{
	public class AriseAccountInfo
	{
		public string AccessToken { get; set; }
	}
}
