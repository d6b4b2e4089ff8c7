/*
 * Query model holding one feed id, sent as FeedID when non-null.
 */
namespace MS.Jumia.Sdk.Request
{
    public class FeedStatusRequest
    {
        public string FeedID { get; set; }
    }
}
