// Stand-in for the vendor's watermark-template server (watermarkTemplateApi: 015's WatermarkTemplateApi sends
// api/WatermarkTemplate/<route> with the member in its headers and reads {IsSuccess, Data, ErrorMessage}). Each
// member's templates and each shop's default template are kept in the JSON file; an account with none gets none.
// The sign header is not checked, as sign-in is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AccountServer
{
    public sealed partial class Server
    {
        private const string WatermarkTemplates = "WatermarkTemplates", WatermarkDefaults = "WatermarkDefaults";

        private readonly Dictionary<string, Func<JObject, JToken>> _watermarkRoutes = new Dictionary<string, Func<JObject, JToken>>(StringComparer.OrdinalIgnoreCase);

        private void AddWatermarkTemplateRoutes()
        {
            _watermarkRoutes["api/WatermarkTemplate/GetList"] = call => Where(WatermarkTemplates, call, "MemberId");
            _watermarkRoutes["api/WatermarkTemplate/Add"] = call => Insert(WatermarkTemplates, call["Body"], call["MemberId"]);
            _watermarkRoutes["api/WatermarkTemplate/Update"] = call => Replace(WatermarkTemplates, call["Body"], call["MemberId"]);
            // Common templates only (WatermarkType 0): the marketing ones are the marketing watermark server's.
            _watermarkRoutes["api/WatermarkTemplate/Delete1"] = call => call["Body"].Where(t => (int)t["WatermarkType"] == 0)
                .Select(t => (bool)Remove(WatermarkTemplates, new JObject { ["MemberId"] = call["MemberId"], ["Id"] = t["Id"] }, "MemberId", "Id")).ToList().All(removed => removed);
            _watermarkRoutes["api/WatermarkTemplate/DefaultSetting"] = call =>
            {
                var setting = (JObject)call["Body"];
                setting["MemberId"] = call["MemberId"];
                // The reader asks for the template under this name.
                setting["WatermarkTemplatesId"] = setting["WatermarkTemplateId"];
                setting["UpdateTime"] = DateTime.Now;
                return Put(WatermarkDefaults, setting, "MemberId", "ShopId");
            };
            _watermarkRoutes["api/WatermarkTemplate/GetDefaultSetting"] = call => Where(WatermarkDefaults, call, "MemberId", "ShopId").FirstOrDefault();
        }

        /// <summary>Calls the route with the member from the headers, the shop from the query and the request's JSON body.</summary>
        private string WatermarkAnswer(Func<JObject, JToken> route, HttpListenerRequest request, string text)
        {
            var call = new JObject { ["MemberId"] = int.Parse(request.Headers["memberId"]), ["Body"] = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text) };
            if (request.QueryString["shopId"] != null)
                call["ShopId"] = int.Parse(request.QueryString["shopId"]);
            return new JObject { ["IsSuccess"] = true, ["Data"] = route(call), ["ErrorMessage"] = null }.ToString(Formatting.None);
        }
    }
}
