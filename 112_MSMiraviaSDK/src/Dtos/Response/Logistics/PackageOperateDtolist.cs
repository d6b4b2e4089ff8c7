/*
 * Per-package outcome of a batch logistics operation. It repeats BaseResult's fields rather than
 * inheriting them, so each package reports its own success and error.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class PackageOperateDtolist
    {
        [Newtonsoft.Json.JsonPropertyAttribute("success")]
        public bool success { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("package_id")]
        public string PackageId { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("error_message")]
        public string ErrorMessage { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("error_code")]
        public string ErrorCode { get; set; }
    }
}
