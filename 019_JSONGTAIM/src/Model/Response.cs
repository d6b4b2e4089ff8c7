/*
 * Adds a typed payload to the success and error fields of ResponseResult.
 */
namespace JSON.GTA.IM.Model
{
    public class Response<T> : ResponseResult
    {
        public T Data { get; set; }
    }
}
