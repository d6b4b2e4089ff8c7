/*
 * Supplies the common parameters of each API call: the app key from configuration, a fresh
 * timestamp, the access token, a fixed sha256 sign method and the signature.
 */
using System;
using System.Configuration;

namespace Ms.Lazada
{
    public class PublicParams
    {
        public string app_key
        {
            // Returns null when the Lazada:app_key setting is absent.
            get { return System.Configuration.ConfigurationManager.AppSettings["Lazada:app_key"]; }
        }

        public string timestamp
        {
            get
            {
                DateTime dateTime = DateTime.Now;
                dateTime = dateTime.ToUniversalTime();
                TimeSpan toNow = dateTime.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                // Ticks are 100 ns each, so dividing by 10000 gives milliseconds since the Unix
                // epoch, and each read produces a new value.
                return Convert.ToInt64(toNow.Ticks / 10000).ToString();
            }
            
        }

        public string access_token { get; set; }
        public string sign_method
        {
            get
            {

                return "sha256";
            }
        }

        public string sign { get; set; }
    }
}
