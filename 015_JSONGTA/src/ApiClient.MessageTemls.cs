/*
 * Adds message-template calls to GtaTemplateInfoClient as extension methods. Each posts to the
 * GtaTemplateInfo service through ApiClient.Post with AppContext.AccountId.
 */
using System.Collections.Generic;
using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    /// <summary>
    /// The chat centre's quick-reply templates, kept by the account server's template service.
    /// </summary>
    public static class MessageTemlClientExt
    {
        public static List<MessageTemp> GetMessageTemls(this ApiClient.GtaTemplateInfoClient client)
        {
            // Returns Post's reply as is, with no empty-list fallback.
            return ApiClient.Post<List<MessageTemp>>("GtaTemplateInfo", "GetMessageTemls", new { MemberId = AppContext.AccountId });
        }

        public static bool SaveMessageTeml(this ApiClient.GtaTemplateInfoClient client, MessageTemp temp)
        {
            // Save and Update send the same request shape; only the action name differs between
            // them.
            return ApiClient.Post<bool>("GtaTemplateInfo", "SaveMessageTeml", new { MemberId = AppContext.AccountId, Temp = temp });
        }

        public static bool UpdateMessageTeml(this ApiClient.GtaTemplateInfoClient client, MessageTemp temp)
        {
            return ApiClient.Post<bool>("GtaTemplateInfo", "UpdateMessageTeml", new { MemberId = AppContext.AccountId, Temp = temp });
        }

        public static bool DeleteMessage(this ApiClient.GtaTemplateInfoClient client, int id)
        {
            return ApiClient.Post<bool>("GtaTemplateInfo", "DeleteMessage", new { MemberId = AppContext.AccountId, Id = id });
        }
    }
}
