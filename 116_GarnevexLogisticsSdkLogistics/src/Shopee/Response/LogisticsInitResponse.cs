/*
 * Init result. When IsSuccess is true, tracking_number is returned; otherwise msg becomes
 * ErrorCode and error becomes the message.
 */
namespace Garnevex.Logistics.Sdk.Logistics.Shopee.Response
{
    internal class LogisticsInitResponse
    {
        public string msg { get; set; }
        public string error { get; set; }
        public string tracking_number { get; set; }
        public bool IsSuccess { get; set; }
    }
}
