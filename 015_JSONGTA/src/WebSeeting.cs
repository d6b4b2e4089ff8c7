/*
 * Builds a signed token for the online account. The expiry is now plus five minutes plus the
 * constructor's seconds, stored as DateTime ticks. Account, password and expiry are joined with a
 * separator and signed with HMAC-SHA1 under webKey. The signature is hex-encoded in upper case,
 * then Base64-encoded together with the account Id and the expiry.
 */
using System;
using System.Web;

namespace JSON.GTA
{
    public class WebSeeting
    {
        private readonly double _totalSeconds;
        private const string webKey = "YOUR_WEB_SIGN_KEY";

        public WebSeeting(double totalSeconds)
        {
            _totalSeconds = totalSeconds;
        }

        public string GetUrl()
        {
            long expire;
            string sign;

            var time = DateTime.Now.AddMinutes(5);

            time = time.AddSeconds(_totalSeconds);

            expire = time.Ticks;

            sign = AppContext.OnlineAccount.Account + "丨" + AppContext.OnlineAccount.Password + "丨" + expire;
            var hmc = new System.Security.Cryptography.HMACSHA1(System.Text.Encoding.UTF8.GetBytes(webKey));
            hmc.ComputeHash(System.Text.Encoding.UTF8.GetBytes(sign));
            sign = BitConverter.ToString(hmc.Hash).Replace("-", string.Empty).ToUpper();
            sign = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(AppContext.OnlineAccount.Id + "丨" + expire +
                                                                  "丨" + sign));

            return @"";
        }
    }
}
