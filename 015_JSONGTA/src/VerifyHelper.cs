using System;
using System.Collections.Concurrent;

namespace JSON.GTA
{
    /// <summary>
    /// The paid features that VerifyHelper checks on the account server.
    /// </summary>
    public enum Modules
    {
        CommodityDataPacket,
        ImportProduct,
        AmazonSeller,
        ProductForSku,
        AliChoiceProduct
    }

    /// <summary>
    /// The account server's answer on a paid feature: whether it was bought, and until when.
    /// </summary>
    public class ModuleVerifyResult
    {
        public bool IsPurchase { get; set; }

        public DateTime? ExpireTime { get; set; }
    }

    /// <summary>
    /// Purchase check of a paid feature: asks the account server whether the account bought it
    /// and whether it is still in force. Nothing passes without the server's answer: a refusal, an
    /// error or no answer all return false.
    /// </summary>
    public static class VerifyHelper
    {
        public const string NotPurchasedMessage = "您没有开通该功能，请先购买后在使用。";
        public const string ExpiredMessage = "因功能过期，请续费后再使用。";

        // Only granted answers are kept, until their expiry, so a purchase takes effect at once.
        private static readonly ConcurrentDictionary<Modules, ModuleVerifyResult> granted = new ConcurrentDictionary<Modules, ModuleVerifyResult>();

        /// <summary>The message of the last refusal, for callers that report it themselves.</summary>
        public static string LastMessage { get; private set; }

        public static bool VerifyAli(Modules module, bool showMessage, bool useCache)
        {
            return Verify(module, showMessage, useCache);
        }

        public static bool Verify(Modules module, bool showMessage, bool useCache)
        {
            ModuleVerifyResult answer;
            if (!useCache || !granted.TryGetValue(module, out answer) || IsExpired(answer))
            {
                try
                {
                    answer = ApiClient.Post<ModuleVerifyResult>("Member", "VerifyModule", new { MemberId = AppContext.AccountId, Module = module.ToString() });
                }
                catch (Exception ex)
                {
                    return Refuse("功能验证失败：" + ex.Message, showMessage);
                }
            }
            if (answer == null || !answer.IsPurchase)
                return Refuse(NotPurchasedMessage, showMessage);
            if (IsExpired(answer))
            {
                granted.TryRemove(module, out _);
                return Refuse(ExpiredMessage, showMessage);
            }
            granted[module] = answer;
            return true;
        }

        private static bool IsExpired(ModuleVerifyResult answer)
        {
            return answer.ExpireTime.HasValue && answer.ExpireTime.Value < DateTime.Now;
        }

        private static bool Refuse(string message, bool showMessage)
        {
            LastMessage = message;
            if (showMessage)
                UserInterfaceFactory.Message.ShowMessage(message);
            return false;
        }
    }
}
