/*
 * Reports only biz_code and biz_msg, with no success flag.
 */
using Ms.Lazada.Model.Response;

namespace Ms.Lazada.Sdk.Model.IMResponse
{
    public class SendNotificationResponse:ErrorBase
    {
        public string biz_code { get; set; }

        public string biz_msg { get; set; }
    }
}
