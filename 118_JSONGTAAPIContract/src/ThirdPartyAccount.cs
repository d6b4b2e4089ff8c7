namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A marketplace account authorised for this program, with its tokens.
    /// </summary>
    public class ThirdPartyAccount
    {
        public ThirdPartyAccount(string identity, string refreshToken, string accessToken)
        {
            Identity = identity;
            RefreshToken = refreshToken;
            AccessToken = accessToken;
        }

        public string Identity { get; set; }

        public string RefreshToken { get; set; }

        public string AccessToken { get; set; }
    }
}
