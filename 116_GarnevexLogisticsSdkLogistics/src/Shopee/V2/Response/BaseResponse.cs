/*
 * Envelope for a Shopee V2 reply: error text, message, warning, request ID, a typed payload and a
 * success flag.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.V2.Response
{
    public class BaseResponse<T>
    {
		public string error { get; set; }

		public string message { get; set; }

		public string warning { get; set; }

		public string request_id { get; set; }

		public T response { get; set; }

		public bool IsSuccess { get; set; }
    }
}
