// Stand-in for the vendor's member service, the sign-in broker for AliExpress, Arise and Choice shops
// (stubs/MS.Qm.Sdk's MemberTool posts to it): it gives a code and the platform's authorisation page, takes the
// platform's code at its own callback, exchanges it at the platform's token route through part 110's own client,
// and keeps the account and tokens under the code. An account is authorised only when the platform says so. As 113's
// member service (ShopifyMemberUrl) it keeps each Shopify shop's token and hands it back.
using System;
using System.Configuration;
using System.Linq;
using MS.Arise.SDK.Api;
using Newtonsoft.Json.Linq;

namespace AccountServer
{
    public sealed partial class Server
    {
        private const string CallbackRoute = "AliAuthrize/Callback";

        /// <summary>Part 110's app key (its gateway client keeps the same placeholder).</summary>
        private const string AppKey = "YOUR_APP_KEY";

        private void AddMemberServiceRoutes()
        {
            _accountRoutes["MsMember/GetAliAuthrize"] = body =>
            {
                string code = Guid.NewGuid().ToString("N");
                Section<JObject>("AliAuthrize")[code] = new JObject { ["MemberId"] = body["MemberId"] };
                string host = (ConfigurationManager.AppSettings["Arise:Host"] ?? "https://api-sg.aliexpress.com").TrimEnd('/');
                string page = host + "/oauth/authorize?response_type=code&force_auth=true&redirect_uri="
                    + Uri.EscapeDataString(Address + CallbackRoute + "?state=" + code) + "&client_id=" + AppKey;
                return new JObject { ["Status"] = true, ["Data"] = new JObject { ["AuthrizeCode"] = code, ["AuthrizeUrl"] = page } };
            };
            _accountRoutes["MsMember/QueryAliAuthrizeStatus"] = body =>
            {
                string code = body["Code"]?.ToString() ?? "";
                var entry = Section<JObject>("AliAuthrize")[code] as JObject;
                bool authorised = entry != null && JToken.DeepEquals(entry["MemberId"], body["MemberId"]) && entry["AccessToken"] != null;
                var data = new JObject { ["AuthrizeCode"] = code, ["Authrized"] = authorised };
                if (authorised)
                {
                    data["AuthrizeAccount"] = entry["Account"];
                    data["AccessToken"] = entry["AccessToken"];
                    data["RefreshToken"] = entry["RefreshToken"];
                }
                return new JObject { ["Status"] = authorised, ["Message"] = authorised ? null : "not authorised", ["Data"] = data };
            };
            // 113's Shopify SDK keeps a shop's authorisation and reads it back by platform and the shop's id, which it keeps
            // as ShopAccount and asks for as enterpriseId (the EnterpriseId it keeps is always 1).
            _accountRoutes["Member/SetAuthrizeInfo"] = body => new JObject { ["Status"] = true, ["Data"] = Put("AuthrizeInfos", body, "PlatformType", "ShopAccount") };
            _accountRoutes["Member/SearchAuthrzeInfo"] = body =>
            {
                var kept = List("AuthrizeInfos").FirstOrDefault(i => (string)i["PlatformType"] == (string)body["platformType"] && (string)i["ShopAccount"] == (string)body["enterpriseId"]);
                return new JObject { ["Status"] = kept != null, ["Data"] = kept };
            };
        }

        /// <summary>The platform sends the seller's browser back here with its code once the seller has agreed.</summary>
        private string Callback(string state, string platformCode)
        {
            if (!(Section<JObject>("AliAuthrize")[state ?? ""] is JObject entry))
                return "Unknown authorisation request.";
            var api = new ApiUtils("/auth/token/create", null);
            api.AddApiParameter("code", platformCode);
            var answer = api.Post<JObject>();
            string accessToken = (string)answer.Body?["access_token"];
            if (answer.IsError() || string.IsNullOrEmpty(accessToken))
                return "Authorisation failed: " + answer.Code + " " + answer.Message;
            entry["Account"] = answer.Body["account"];
            entry["AccessToken"] = accessToken;
            entry["RefreshToken"] = answer.Body["refresh_token"];
            return "Authorised; return to the program.";
        }
    }
}
