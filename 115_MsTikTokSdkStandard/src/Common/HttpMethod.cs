namespace Ms.TikTok.Sdk.Standard.Common
{
    /// <summary>
    /// HTTP verb of a request; the member name is sent as the method.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
