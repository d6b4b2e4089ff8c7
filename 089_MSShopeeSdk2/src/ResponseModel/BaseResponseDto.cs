/*
 * Error fields that the token responses inherit. IsSuccess needs both message and error to be
 * blank, so unlike BaseResponseModel, a message of success counts as a failure.
 */
namespace MS.Shopee.Sdk2.ResponseModel
{
    /// <summary>
    /// 基础返回
    /// </summary>
    public class BaseResponseDto
    {
        public string request_id { get; set; }
        public string message { get; set; }
        public string error { get; set; }
        public bool IsSuccess => string.IsNullOrWhiteSpace(this.message) && string.IsNullOrWhiteSpace(this.error);

        public string GetErrorMsg()
        {
            return $"request_id:{this.request_id};msg:{this.message};error:{this.error}";
        }
    }
}
