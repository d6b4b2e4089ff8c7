namespace MS.Shopify.Sdk.Model
{
    /// <summary>
    /// Answer of the OAuth code exchange; error is set when the code is refused.
    /// </summary>
    public class ShopInfo
    {
        public string access_token { get; set; }
        public string scope { get; set; }
        public int expires_in { get; set; }
        public string associated_user_scope { get; set; }
        public Associated_User associated_user { get; set; }
        public string error { get; set; }
        public string error_description { get; set; }

        public class Associated_User
        {
            public long id { get; set; }
            public string first_name { get; set; }
            public string last_name { get; set; }
            public string email { get; set; }
        }
    }
}
