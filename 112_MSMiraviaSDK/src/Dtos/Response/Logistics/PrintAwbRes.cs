/*
 * Print response with its status and content at top level, not under a result key.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class PrintAwbRes : BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("content")]
        public string Content { get; set; }
    }
}
