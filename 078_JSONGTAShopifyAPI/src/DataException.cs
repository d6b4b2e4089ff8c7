namespace JSON.GTA.Shopify.API
{
    /// <summary>
    /// A Shopify answer whose data is wrong or missing, with the platform's code and message.
    /// </summary>
    public class DataException : ApiException
    {
        public DataException(string code, string messge) : base(code, messge)
        {
        }
    }
}
