/*
 * Base outcome of a call: a success flag, plus an error code and message on failure.
 */
namespace JSON.GTA.IM.Model
{
    public class ResponseResult
    {
        public bool IsSuccess { get; set; }

        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
