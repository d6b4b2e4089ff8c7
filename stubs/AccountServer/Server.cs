// Stand-in for the vendor's account server (apiUri: 015's ApiClient and its clients post JSON to
// api/<client>/<method>) and chat server (imUri: 019's ShopClient and MessageClient post to <route> and read
// {IsSuccess, Data}). Sign-in is not rebuilt: any account and password sign in, one member id per account.
// What the clients save is kept in a JSON file and read back by the matching read routes. Every purchase or
// licence answer refuses. Routes it does not serve answer 404. MemberService.cs adds the member service,
// WatermarkTemplates.cs the watermark-template server and DataFiles.cs the download folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AccountServer
{
    public sealed partial class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _storePath;
        private readonly JObject _store;
        private readonly Dictionary<string, Func<JObject, JToken>> _accountRoutes;
        private readonly Dictionary<string, Func<JObject, JToken>> _chatRoutes;

        /// <summary>The listening address, ending in "/".</summary>
        public string Address { get; }

        public Server(string address, string storePath)
        {
            Address = address.TrimEnd('/') + "/";
            _storePath = storePath;
            _store = File.Exists(storePath) ? JObject.Parse(File.ReadAllText(storePath)) : new JObject();
            _accountRoutes = new Dictionary<string, Func<JObject, JToken>>(StringComparer.OrdinalIgnoreCase)
            {
                ["Member/Login"] = Login,
                ["Member/UploadFunctionRecords"] = b => AddAll("FunctionRecords", b["Records"], b["MemberId"]),
                ["Member/GetMarks"] = b => new JArray(SystemMarks.Concat(Where("MemberMarks", b, "MemberId"))),
                ["Member/AddMark"] = AddMark,
                ["Member/DeleteMark"] = b => Remove("MemberMarks", b, "MemberId", "SeqId"),
                // No paid feature is bought here.
                ["Member/VerifyModule"] = b => new JObject { ["IsPurchase"] = false },
                // The shared translation user belongs to a paid service pack: none is handed out.
                ["MsMember/SelectHwShopInfo"] = b => JValue.CreateNull(),
                ["Inventory/GetExchangeRate"] = b => List("ExchangeRates"),
                ["Authorization/GetCode"] = GetCode,
                ["GTAErrorHelp/GetPlatformErrorHelp"] = b => Where("ErrorHelps", b, "MethodName", "ErrorCode"),
                ["GTAErrorHelp/GetErrorHelp"] = b => Where("ErrorHelps", b, "Code").FirstOrDefault(),
                ["GTAErrorHelp/SaveLazadaError"] = b => AddAll("LazadaErrors", new JArray(b), null),
                ["Shop/GetShops"] = b => Where("Shops", b, "MemberId"),
                ["Shop/AddShop"] = b => { SpendHandedCodes(); return AddShop(b); },
                ["Shop/UpdateCurrency"] = b => Put("Currencies", b, "MemberId", "ShopIdentity"),
                ["Shop/GetPurchase"] = b => false,
                ["GtaLogin/GetShopById"] = ShopToken,
                ["GtaLogin/UpdateToken"] = b => Put("ShopTokens", b, "MemberId", "ShopId"),
                ["GtaTemplateInfo/GetInfos"] = b => Where("Templates", b, "MemberId", "TemType"),
                ["GtaTemplateInfo/Save"] = b => Insert("Templates", b["Info"], b["MemberId"]),
                ["GtaTemplateInfo/Update"] = b => Replace("Templates", b["Info"], b["MemberId"]),
                ["GtaTemplateInfo/Delete"] = b => Remove("Templates", b, "MemberId", "Id"),
                ["BatchEditTemp/GetInfos"] = b => Where("BatchEditTemps", b, "MemberId", "ShopType"),
                ["BatchEditTemp/Save"] = b => Insert("BatchEditTemps", b["Info"], b["MemberId"]),
                ["BatchEditTemp/Update"] = b => Replace("BatchEditTemps", b["Info"], b["MemberId"]),
                ["BatchEditTemp/Delete"] = b => Remove("BatchEditTemps", b, "MemberId", "Id"),
                ["GtaTemplateInfo/GetMessageTemls"] = b => Where("MessageTemls", b, "MemberId"),
                ["GtaTemplateInfo/SaveMessageTeml"] = b => Insert("MessageTemls", b["Temp"], b["MemberId"]),
                ["GtaTemplateInfo/UpdateMessageTeml"] = b => Replace("MessageTemls", b["Temp"], b["MemberId"]),
                ["GtaTemplateInfo/DeleteMessage"] = b => Remove("MessageTemls", b, "MemberId", "Id"),
                // No Chinese names are known here beyond those kept in the file; else the category comes back as sent.
                ["PmsProduct/SelectChineseCategory"] = b => Where("ChineseCategories", b, "CategoryName", "Language").FirstOrDefault() ?? b,
                ["Product/AddOrUpdateProductMark"] = b => Mark(b, true),
                ["Product/DeleteProductMark"] = b => Mark(b, false),
                ["Product/SelectProductMark"] = b => new JObject { ["MarkItems"] = Where("ProductMarks", b, "MemberId", "ShopId", "ProductId").FirstOrDefault()?["MarkSeqIds"] ?? new JArray() },
                ["Product/UploadShopeeCustom"] = b => Put("ShopeeCustoms", b, "MemberId", "ShopId", "ProductId"),
                ["Product/GetShopeeCustom"] = b => Where("ShopeeCustoms", b, "MemberId", "ShopId", "ProductId").FirstOrDefault() ?? JValue.CreateNull(),
                ["Prohibited/GetWhiteWordsByShop"] = b => Where("WhiteWords", b, "MemberId", "ShopId"),
                ["Prohibited/GetProhibitedWords"] = b => Where("ProhibitedWords", b, "ShopType"),
                ["Prohibited/AddWhiteWord"] = b => Put("WhiteWords", b, "MemberId", "ShopId", "Word"),
                ["Prohibited/DeleteWhiteWord"] = b => Remove("WhiteWords", b, "MemberId", "ShopId", "Word"),
                // The category maps kept in the file; none for another category.
                ["PmsProduct/SelectCategoryMap"] = b => Where("CategoryMaps", b, "SourceShopType", "TargetShopType", "SourceCategoryID").FirstOrDefault() ?? JValue.CreateNull(),
                ["PmsProduct/InsertPmsProductData"] = b => AddAll("PmsRelations", new JArray(b["Relation"]), b["MemberId"]),
                // Store SKUs paired with overseas-warehouse SKUs, as kept in the file.
                ["SkuPairing/GetListBySku"] = b => Where("SkuPairings", b, "MemberId", "OverseasWarehouseCode", "ProductSku").FirstOrDefault(),
            };
            _chatRoutes = new Dictionary<string, Func<JObject, JToken>>(StringComparer.OrdinalIgnoreCase)
            {
                ["Shop/AddShop"] = b => Insert("ChatShops", b, null, "ShopId"),
                ["Shop/DeleteShop"] = b => Remove("ChatShops", b, "ShopId", "ShopIdentity"),
                ["Shop/GetShopList"] = b => new JArray(List("ChatShops").Where(s =>
                    (IsNull(b["ShopType"]) || JToken.DeepEquals(s["ShopType"], b["ShopType"]))
                    && (IsNull(b["PlatformType"]) || JToken.DeepEquals(s["ShopPlatform"], b["PlatformType"])))),
                ["Shop/QueryShopByShopId"] = b => List("ChatShops").FirstOrDefault(s =>
                    JToken.DeepEquals(s["SellerId"], b["SellerId"]) && JToken.DeepEquals(s["ShopPlatform"], b["PlatformType"])),
                ["Shop/UpdateShop"] = b => Replace("ChatShops", b, null, "ShopId"),
                ["Shop/UpdateShopName"] = b => Replace("ChatShops", b, null, "ShopId"),
                ["Authoriaztion/GetAuthorizationCode"] = b => Codes()[b["Id"]?.ToString() ?? ""],
                ["Authoriaztion/SetAuthorizationCode"] = b => { Codes()[b["Id"]?.ToString() ?? ""] = b["Code"]; return true; },
                ["Data/GetMessageList"] = MessagePage,
            };
            AddMemberServiceRoutes();
            AddWatermarkTemplateRoutes();
            _listener.Prefixes.Add(Address);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); } catch (Exception) { return; }
                if (ServeDataFile(context)) continue;
                var response = context.Response;
                int status = 200;
                string body, type = "application/json";
                try
                {
                    string path = context.Request.Url.AbsolutePath.Trim('/');
                    string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    var data = (string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text)) as JObject ?? new JObject();
                    Func<JObject, JToken> route;
                    lock (_store)
                    {
                        if (path.StartsWith("api/", StringComparison.OrdinalIgnoreCase) && _accountRoutes.TryGetValue(path.Substring(4), out route))
                            body = JsonConvert.SerializeObject(route(data));
                        else if (_chatRoutes.TryGetValue(path, out route))
                            body = new JObject { ["IsSuccess"] = true, ["Data"] = route(data) ?? JValue.CreateNull() }.ToString(Formatting.None);
                        else if (_watermarkRoutes.TryGetValue(path, out route))
                            body = WatermarkAnswer(route, context.Request, text);
                        else if (path.Equals("TikTokAuthrize/Callback", StringComparison.OrdinalIgnoreCase))
                        {
                            body = TikTokCallback(context.Request.QueryString["state"], context.Request.QueryString["code"]);
                            type = "text/html";
                        }
                        else if (path.Equals(CallbackRoute, StringComparison.OrdinalIgnoreCase))
                        {
                            body = Callback(context.Request.QueryString["state"], context.Request.QueryString["code"]);
                            type = "text/html";
                        }
                        else if (path.StartsWith(AuthorizationRoute, StringComparison.OrdinalIgnoreCase))
                        {
                            body = AuthorizationPage(path.Substring(AuthorizationRoute.Length), context.Request.QueryString, context.Request.Url.Query, out string redirect);
                            if (redirect != null) { status = 302; response.RedirectLocation = redirect; }
                            type = "text/html";
                        }
                        else
                        {
                            status = 404;
                            body = "no route " + path;
                            type = "text/plain";
                        }
                        File.WriteAllText(_storePath, _store.ToString());
                    }
                }
                catch (Exception e)
                {
                    status = 500;
                    body = e.Message;
                    type = "text/plain";
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                response.StatusCode = status;
                response.ContentType = type + "; charset=utf-8";
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        /// <summary>Any account signs in; its member id is given once and kept in the file.</summary>
        private JToken Login(JObject body)
        {
            string account = body["Account"]?.ToString() ?? "";
            var members = Section<JObject>("Members");
            if (members[account] == null)
                members[account] = NextId("Members");
            return new JObject
            {
                ["Id"] = members[account],
                ["ParentId"] = 0,
                ["Account"] = account,
                ["Password"] = body["Password"],
                ["IsVerifyPhone"] = true,
                ["Shops"] = new JArray(),
                ["AliLogisticsWays"] = new JArray(SystemWays.Concat(Where("AliLogisticsWays", new JObject { ["MemberId"] = members[account] }, "MemberId")))
            };
        }

        /// <summary>
        /// The delivery ways every member has, which the code looks up by service name (IsSystem): AliExpress's own
        /// services, before the ways kept for the member in the file.
        /// </summary>
        private static readonly JArray SystemWays = JArray.Parse(@"[
            {'SeqId':1,'ServiceName':'CAINIAO_STANDARD','DisplayName':'菜鸟无忧物流-标准','IsSystem':true,'IsDefault':true},
            {'SeqId':2,'ServiceName':'CPAM','DisplayName':'中国邮政挂号小包','IsSystem':true}, {'SeqId':3,'ServiceName':'EMS','DisplayName':'EMS','IsSystem':true},
            {'SeqId':4,'ServiceName':'DHL','DisplayName':'DHL','IsSystem':true}, {'SeqId':5,'ServiceName':'ARAMEX','DisplayName':'ARAMEX','IsSystem':true}]");

        /// <summary>Keeps a member's new shop under the next id, or renews the one of the same type and identity.</summary>
        private JToken AddShop(JObject body)
        {
            if (!(body["Shop"] is JObject shop)) return JValue.CreateNull();
            shop["MemberId"] = body["MemberId"];
            var known = List("Shops").OfType<JObject>().FirstOrDefault(s => Matches(s, shop, new[] { "MemberId", "ShopType", "ShopIdentity" }));
            shop["ShopId"] = known?["ShopId"] ?? NextId("Shops");
            if (known == null) List("Shops").Add(shop);
            else known.Replace(shop);
            return shop;
        }

        private JToken ShopToken(JObject body)
        {
            var token = Where("ShopTokens", body, "MemberId", "ShopId").FirstOrDefault();
            return token == null ? JValue.CreateNull()
                : new JObject { ["ShopId"] = token["ShopId"], ["ShopAccessToken"] = token["AccessToken"], ["ShopRefreshToken"] = token["RefreshToken"] };
        }

        /// <summary>Adds or takes away mark numbers on one product of a shop.</summary>
        private JToken Mark(JObject body, bool add)
        {
            var entry = Where("ProductMarks", body, "MemberId", "ShopId", "ProductId").FirstOrDefault();
            if (entry == null)
            {
                entry = new JObject { ["MemberId"] = body["MemberId"], ["ShopId"] = body["ShopId"], ["ProductId"] = body["ProductId"], ["MarkSeqIds"] = new JArray() };
                List("ProductMarks").Add(entry);
            }
            var given = (body["MarkSeqIds"] as JArray ?? new JArray()).Select(m => (int)m);
            var marks = entry["MarkSeqIds"].Select(m => (int)m);
            entry["MarkSeqIds"] = new JArray((add ? marks.Union(given) : marks.Except(given)).ToArray());
            return true;
        }

        /// <summary>
        /// The marks every member has, which the code puts on and looks for by number: the product checks' marks of
        /// Lazada, Shopee and Choice (named as Shopee's check names them), the repeated-product mark 8 of Shopee and Lazada,
        /// the print window's mark 102 on each parcel printed with 自动标记, and the 新顺友 carrier's IOSS order marks
        /// (268363: the shop's tax number; 268362, 268364: the order's own).
        /// </summary>
        private static readonly JArray SystemMarks = JArray.Parse(@"[
            {'SeqId':288303,'Name':'通用属性没有选择','MType':3}, {'SeqId':288304,'Name':'产品主图有问题','MType':3},
            {'SeqId':288305,'Name':'通用属性用到了自定义属性','MType':3}, {'SeqId':288337,'Name':'标题涉及品牌词','MType':3},
            {'SeqId':288338,'Name':'属性图片有问题','MType':3}, {'SeqId':268362,'Name':'订单IOSS税号1','MType':1},
            {'SeqId':268363,'Name':'店铺IOSS税号','MType':1}, {'SeqId':268364,'Name':'订单IOSS税号2','MType':1},
            {'SeqId':8,'Name':'重复产品','MType':3}, {'SeqId':102,'Name':'已打印','MType':1}]");

        /// <summary>A new mark of the member, numbered on from the last.</summary>
        private JToken AddMark(JObject body)
        {
            var mark = new JObject { ["SeqId"] = NextId("MemberMarks"), ["Name"] = body["Name"], ["MType"] = body["MType"], ["MemberId"] = body["MemberId"] };
            List("MemberMarks").Add(mark);
            return mark;
        }

        private JToken MessagePage(JObject query)
        {
            long startId = IsNull(query["StartId"]) ? 0 : (long)query["StartId"];
            int size = (int?)query["PageSize"] ?? 1000, page = Math.Max((int?)query["CurrentPage"] ?? 1, 1);
            var found = List("Messages").Where(m => (long)m["id"] > startId).ToList();
            return new JObject
            {
                ["Data"] = new JArray(found.Skip((page - 1) * size).Take(size)),
                ["TotalCount"] = found.Count,
                ["PageIndex"] = page,
                ["PageSize"] = size
            };
        }

        private T Section<T>(string name) where T : JContainer, new()
        {
            if (!(_store[name] is T section))
                _store[name] = section = new T();
            return section;
        }

        private JArray List(string name) => Section<JArray>(name);

        private JObject Codes() => Section<JObject>("AuthorizationCodes");

        /// <summary>
        /// The code kept for an identification. A code authorises one add: the add reads it more than once, and once
        /// handed out it is spent when the next shop is kept (Shop/AddShop), so a later add under it gets none.
        /// </summary>
        private JToken GetCode(JObject body)
        {
            string identification = body["Identification"]?.ToString() ?? "";
            if (Codes()[identification] != null)
                Section<JObject>("HandedCodes")[identification] = true;
            return Codes()[identification];
        }

        private void SpendHandedCodes()
        {
            foreach (var handed in Section<JObject>("HandedCodes").Properties().ToList())
                Codes().Remove(handed.Name);
            Section<JObject>("HandedCodes").RemoveAll();
        }

        /// <summary>
        /// TikTok Shop sends the seller's browser back here (the program's TikTok:RedirectUrl) with its code and the
        /// state GTA_&lt;identification&gt;; the code is kept for Authorization/GetCode.
        /// </summary>
        private string TikTokCallback(string state, string code)
        {
            if (state == null || !state.StartsWith("GTA_") || string.IsNullOrEmpty(code))
                return "Unknown authorisation request.";
            Codes()[state.Substring(4)] = code;
            return "Authorised; return to the program.";
        }

        private int NextId(string name)
        {
            var ids = Section<JObject>("NextIds");
            int id = ((int?)ids[name] ?? 0) + 1;
            ids[name] = id;
            return id;
        }

        private static bool IsNull(JToken token) => token == null || token.Type == JTokenType.Null;

        private static bool Matches(JToken item, JObject body, string[] keys) => keys.All(k => JToken.DeepEquals(item[k], body[k]));

        private JArray Where(string name, JObject body, params string[] keys) => new JArray(List(name).Where(i => Matches(i, body, keys)));

        private JToken AddAll(string name, JToken items, JToken memberId)
        {
            foreach (var item in (items as JArray ?? new JArray()).OfType<JObject>())
            {
                if (memberId != null) item["MemberId"] = memberId;
                List(name).Add(item);
            }
            return true;
        }

        /// <summary>Stores a new item under the next id; null members (for the chat server) stay as they are.</summary>
        private JToken Insert(string name, JToken item, JToken memberId, string idKey = "Id")
        {
            if (!(item is JObject entry)) return false;
            entry[idKey] = NextId(name);
            entry["UpdateTime"] = DateTime.Now;
            if (memberId != null) entry["MemberId"] = memberId;
            List(name).Add(entry);
            return true;
        }

        /// <summary>Overwrites the given members of the item with that id; false when there is none.</summary>
        private JToken Replace(string name, JToken item, JToken memberId, string idKey = "Id")
        {
            if (!(item is JObject entry)) return false;
            if (memberId != null) entry["MemberId"] = memberId;
            var stored = List(name).OfType<JObject>().FirstOrDefault(s => JToken.DeepEquals(s[idKey], entry[idKey])
                && (memberId == null || JToken.DeepEquals(s["MemberId"], memberId)));
            if (stored == null) return false;
            stored.Merge(entry);
            stored["UpdateTime"] = DateTime.Now;
            return true;
        }

        private JToken Remove(string name, JObject body, params string[] keys)
        {
            var found = List(name).Where(i => Matches(i, body, keys)).ToList();
            found.ForEach(i => i.Remove());
            return found.Count > 0;
        }

        /// <summary>Adds or replaces the one item that these members name.</summary>
        private JToken Put(string name, JObject body, params string[] keys)
        {
            Remove(name, body, keys);
            List(name).Add(body);
            return true;
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
