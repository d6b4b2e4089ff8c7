namespace JSON.GTA
{
    /// <summary>
    /// The collect server as the product pages reach it: the capture plug-in's page for the signed-in account,
    /// and the state of a 1688 source product (asked on the account server, api/Collect/...).
    /// </summary>
    public class CollectAPI
    {
        public static CollectAPI CreateInstance()
        {
            return new CollectAPI();
        }

        public string GetUrl()
        {
            return AppContext.CaptureUrl;
        }

        /// <summary>
        /// The 1688 product's state on its site: published, modified, new, or another word for off sale.
        /// </summary>
        public string QueryAliBabaProState(string uri)
        {
            return ApiClient.Post<string>("Collect", "QueryAliBabaProState", new { MemberId = AppContext.AccountId, Uri = uri });
        }
    }
}
