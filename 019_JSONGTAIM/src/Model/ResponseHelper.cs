/*
 * Factory methods that build success or error results. The generic overloads return a Response<T>
 * that carries Data, and the others return a bare ResponseResult. Both are typed as
 * ResponseResult, so callers must cast to read Data.
 */
namespace JSON.GTA.IM.Model
{
    public class ResponseHelper
    {

        /// <summary>
        /// 返回成功
        /// </summary>
        public static ResponseResult Success<T>(T data)
        {
            // IsSuccess is true and the error fields stay null.
            return new Response<T>
            {
                IsSuccess = true,
                Data = data
            };
        }

        /// <summary>
        /// 返回成功
        /// </summary>
        public static ResponseResult Success()
        {
            return new ResponseResult
            {
                IsSuccess = true,
            };
        }

        /// <summary>
        /// Error with a payload, so Data is kept alongside the code and message.
        /// </summary>
        public static ResponseResult Error<T>(string errorCode, string errorMsg, T data)
        {
            return new Response<T>
            {
                IsSuccess = false,
                ErrorCode = errorCode,
                ErrorMessage = errorMsg,
                Data = data
            };
        }

        public static ResponseResult Error(string errorCode, string errorMsg)
        {
            return new ResponseResult
            {
                IsSuccess = false,
                ErrorCode = errorCode,
                ErrorMessage = errorMsg
            };
        }
    }
}
