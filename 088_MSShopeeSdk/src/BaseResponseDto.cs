namespace MS.Shopee.Sdk
{
    /// <summary>
    /// Error envelope of a v1 reply read by ShopeeBase.Post; a reply is a success when neither
    /// error nor msg holds text.
    /// </summary>
    public class BaseResponseDto
    {
        public string request_id { get; set; }
        public string msg { get; set; }
        public string error { get; set; }

        public bool IsSuccess => string.IsNullOrWhiteSpace(this.msg) && string.IsNullOrWhiteSpace(this.error);
    }
}
