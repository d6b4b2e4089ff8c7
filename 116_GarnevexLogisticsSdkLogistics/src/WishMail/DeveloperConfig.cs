/*
 * Supplies the client id and secret used by the token calls. It picks between two lazily built,
 * cached instances by whether the API base URL contains "sandbox", and also gives a callback URL
 * read once from the WishMailCallback app setting. A blank URL makes Create return null.
 */
using System;
using System.Configuration;

namespace Garnevex.Logistics.Sdk.Logistics.WishMail
{
    class DeveloperConfig
    {
        static DeveloperConfig _sandbox;
        static DeveloperConfig _produce;
        static string _callbackUrl;

        public string ClientId { get; private set; }
        public string ClientSecret { get; private set; }

        private DeveloperConfig() { }

        /// <summary>
        /// The match is case-sensitive: a URL with "sandbox" in it gets the Sandbox instance, and
        /// any other non-blank URL gets Produce.
        /// </summary>
        public static DeveloperConfig Create(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;
            if (url.IndexOf("sandbox") > -1)
                return Sandbox;
            return Produce;
        }

        public static DeveloperConfig Sandbox
        {
            get
            {
                // Built on first read and then reused, so every caller shares the same instance.
                if (_sandbox == null)
                {
                    _sandbox = new DeveloperConfig
                    {
                        ClientId = "YOUR_SANDBOX_CLIENT_ID",
                        ClientSecret = "YOUR_SANDBOX_CLIENT_SECRET"
                    };
                }
                return _sandbox;
            }
        }
        public static DeveloperConfig Produce
        {
            get
            {
                if (_produce == null)
                {
                    _produce = new DeveloperConfig
                    {
                        ClientId = "YOUR_CLIENT_ID",
                        ClientSecret = "YOUR_CLIENT_SECRET"
                    };
                }
                return _produce;
            }
        }
        public string CallbackUrl
        {
            get
            {
                // The value lives in a static field, so it is looked up once per process and
                // shared by every instance; the fixed default applies only when the setting is
                // absent or blank.
                if (string.IsNullOrWhiteSpace(_callbackUrl))
                {
                    _callbackUrl = ConfigurationManager.AppSettings["WishMailCallback"];
                    if (string.IsNullOrWhiteSpace(_callbackUrl))
                    {
                        _callbackUrl = "https://www.shipping-portal.example/Login/apilogin.aspx";
                    }
                }
                return _callbackUrl;
            }
        }


    }
}
