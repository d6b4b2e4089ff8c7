namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// The collect server's pages the product pages open: the capture plug-in's page for the signed-in account.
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
    }
}
