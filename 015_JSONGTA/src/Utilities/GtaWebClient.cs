using System;
using System.Collections.Generic;

namespace JSON.GTA
{
    /// <summary>
    /// A web client's sign-in state: cookies kept per source site, and <see cref="Skipped"/> for a request that
    /// landed on a sign-in page, whose handler may sign in and hand back the cookies.
    /// </summary>
    public class GtaWebClient
    {
        private readonly Dictionary<string, string> _cookies = new Dictionary<string, string>();

        public event EventHandler<RequsetSkippedEventArgs> Skipped;

        /// <summary>
        /// Keeps the cookies sent with the source's later requests.
        /// </summary>
        public void SetCookies(string source, string cookies)
        {
            _cookies[source] = cookies;
        }
    }

    /// <summary>
    /// A request that went to a sign-in page instead of the page asked for.
    /// </summary>
    public class RequsetSkippedEventArgs : EventArgs
    {
        public RequsetSkippedEventArgs(string sourceValue, Uri skippedUri)
        {
            SourceValue = sourceValue;
            SkippedUri = skippedUri;
        }

        public string SourceValue { get; private set; }

        public Uri SkippedUri { get; private set; }

        /// <summary>
        /// Set by the handler that signed in.
        /// </summary>
        public bool IsHandle { get; set; }
    }
}
