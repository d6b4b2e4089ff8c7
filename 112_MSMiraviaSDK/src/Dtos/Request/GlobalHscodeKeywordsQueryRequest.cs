/*
 * Searches HS codes by keyword text within a channel.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class GlobalHscodeKeywordsQueryRequest
    {
        public string key_words { get; set; }
        public string channel { get; set; }
    }
}
