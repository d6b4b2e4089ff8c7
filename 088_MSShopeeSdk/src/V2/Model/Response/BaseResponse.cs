/*
 * Holds the common reply fields. IsSuccess, which decides whether SetError throws, is true only
 * when message and error are both blank or whitespace.
 */
namespace MS.Shopee.Sdk.V2.Model.Response
{
    public class BaseResponse
    {
        public string request_id { set; get; }

        public string message { set; get; }

        public string error { set; get; }
        public bool IsSuccess
        {
            get
            {
                return string.IsNullOrWhiteSpace(this.message) && string.IsNullOrWhiteSpace(this.error);
            }
        }
    }
}
