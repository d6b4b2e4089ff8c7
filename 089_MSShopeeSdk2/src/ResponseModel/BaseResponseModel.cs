/*
 * Generic reply envelope that holds the payload in response.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    public class BaseResponseModel<T>
    {

        public string error { get; set; }
        public string message { get; set; }

        public string msg { get; set; }
        public string warning { get; set; }
        public string request_id { get; set; }
        public T response { get; set; }

        /// <summary>
        /// Success allows message to be blank or exactly success while error is blank; msg and
        /// warning are not checked.
        /// </summary>
        public bool IsSuccess => (string.IsNullOrWhiteSpace(this.message) || this.message == "success") && string.IsNullOrWhiteSpace(this.error);

        public string GetErrorMsg()
        {
            return $"request_id:{this.request_id};msg:{this.message};error:{this.error}";
        }
    }
}
