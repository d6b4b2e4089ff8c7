/*
 * Success flag, error message and error code that several result classes inherit, with snake_case
 * JSON keys set by attributes.
 */
namespace MS.Miravia.SDK.Dtos.Response
{
    public class BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("success")]
        public bool Success { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("error_message")]
        public string ErrorMessage { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("error_code")]
        public string ErrorCode { get; set; }
    }
}
