/*
 * Holds one sign-in's pair of tokens; the constructor takes the refresh token first, then the
 * access token, and only the two setters change them.
 */
namespace JSON.GTA.Logistics.WangJiOverseas
{
    public class Account
    {
        public Account(string refreshtoken, string token)
        {
            this.Token = token;
            RefreshToken = refreshtoken;
        }
        public string Token { get; private set; }

        public string RefreshToken { get; private set; }

        public void SetToken(string token)
        {
            this.Token = token;
        }

        public void SetRefreshToken(string refreshToken)
        {
            this.RefreshToken = refreshToken;
        }
    }
}
