/*
 * Holds the shop host and the two tokens shared by ShopyyTools and ShopyyOrder, plus the two
 * endpoint templates.
 */
namespace MS.Shopyy.Sdk
{
    public class ShopyyToolsBase
    {
        public string CoreToken { get; set; }

        public string CommonToken { get; set; }

        public string DomainUrl { get; set; }

        /// <summary>
        /// Static and mutable, so a change here affects every instance.
        /// </summary>
        public static string Url1 = "http://{0}/api-erp-{1}.html";
        public static string Url2 = "http://{0}/api-commonErp-{1}.html";

        public ShopyyToolsBase(string domainUrl, string coreToken, string commonToken)
        {
            DomainUrl = domainUrl;
            CoreToken = coreToken;
            CommonToken = commonToken;
        }
    }
}
