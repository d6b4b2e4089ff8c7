/*
 * Describes an error reply as a single error_response object; ErrorResponse keeps code, sub_code,
 * both messages and request_id as strings.
 */
namespace MS.Arise.SDK.Dtos.Response
{
	public class AriseErrorBase
	{
		public ErrorResponse error_response { get; set; }
	}

	public class ErrorResponse
	{
		public string code { get; set; }
		public string type { get; set; }
		public string sub_code { get; set; }
		public string sub_msg { get; set; }
		public string msg { get; set; }
		public string request_id { get; set; }

	}
}
