/*
 * Extension shortcuts that wrap any value in a ResponseHelper success or error response.
 */
namespace JSON.GTA.IM.Model
{
    public static class ResponseExtension
    {
        public static ResponseResult Success<T>(this T data)
        {
            return ResponseHelper.Success<T>(data);
        }

        /// <summary>
        /// Takes message before code, unlike ResponseHelper.Error, which takes code first.
        /// </summary>
        public static ResponseResult Error<T>(this T data, string message = "未知异常", string code = "UnKnown")
        {
            return ResponseHelper.Error<T>(code, message, data);
        }
    }
}
