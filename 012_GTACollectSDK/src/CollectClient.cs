/*
 * Wraps the server's Collect endpoints: each method packs its arguments into a request object,
 * sends it through CollectHelper.Post with the stored URL and credentials, and turns the returned
 * Data text into a result. Object results go through FromJSON, which yields null on unparsable
 * text. Bool and int results go through bool.Parse and int.Parse, which throw on unexpected text.
 * Server-reported failures surface as exceptions from Post. The 1688 and Taobao Global methods
 * exchange codes and refresh tokens for AlibabaMember and TaoBaoGlobalMember records, which
 * sibling methods then save, list, update or delete.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.Paging;
using GTA.Collect.Model.CollectBox;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace GTA.Collect.SDK
{
    public class CollectClient : ClientBase
    {
        /// <summary>
        /// Adds no state of its own, so every call reuses the base's URL, token and user name.
        /// </summary>
        public CollectClient(string serverUrl, string token, string userName) : base(serverUrl, token, userName)
        {
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryInfo"></param>
        /// <returns></returns>
        public PageList<ProductListInfo> GetList(QueryInfo queryInfo)
        {
            // The query object is serialized whole as the body, and the PageList envelope comes
            // back deserialized, or null if Data does not match its shape.
            string json = CollectHelper.Post(queryInfo, _serverUrl + "/Collect/GetList", _token, _userName);
            return json.FromJSON<PageList<ProductListInfo>>();
        }

        /// <summary>
        /// 根据ID获取产品信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ProductInfo GetById(int id)
        {
            // The id travels as a one-property object, so GetById(42) posts {"Id":42}, and the
            // property name must match what the endpoint binds.
            string json = CollectHelper.Post(new { Id = id }, _serverUrl + "/Collect/GetById", _token, _userName);
            return json.FromJSON<ProductInfo>();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="collectionInfo"></param>
        /// <returns></returns>
        public bool Save(CollectionInfo collectionInfo)
        {
            string json = CollectHelper.Post(collectionInfo, _serverUrl + "/Collect/Save", _token, _userName);
            // Post renders a boolean Data as True or False, and bool.Parse accepts either case, so
            // a server true returns true. Any non-boolean Data throws FormatException here.
            return bool.Parse(json);
        }

        /// <summary>
        /// 保存阿里巴巴保存产品
        /// </summary>
        /// <param name="collectionInfo"></param>
        /// <returns></returns>
        public bool SaveAlibaba(CollectionInfo collectionInfo)
        {
            string json = CollectHelper.Post(collectionInfo, _serverUrl + "/Collect/SaveAlibaba", _token, _userName);
            // Posts the same CollectionInfo shape as Save; only the route differs.
            return bool.Parse(json);
        }

        /// <summary>
        /// 弃用
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Delete(int id)
        {
            // Uses the same {"Id": id} body as GetById.
            string json = CollectHelper.Post(new { Id = id }, _serverUrl + "/Collect/Delete", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 是否已经采集
        /// </summary>
        /// <param name="platFormType"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool Exists(PlatFormType platFormType,string url)
        {
            // Both values go in one object, so the server receives PlatFormType and Url side by
            // side in a single JSON body.
            string json = CollectHelper.Post(new { PlatFormType = platFormType, Url = url }, _serverUrl + "/Collect/Exists", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 把采集的产品设为已导入
        /// </summary>
        /// <param name="shopid"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public bool SetImport(int shopid,int productId)
        {
            // productId is sent under the key CollectProductId rather than ProductId, so renaming
            // the anonymous property changes what the server receives.
            string json = CollectHelper.Post(new { ShopId = shopid, CollectProductId = productId }, _serverUrl + "/Collect/SetImport", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 获取分组数量
        /// </summary>
        /// <returns></returns>
        public List<GroupCountInfo> GetGroupCount()
        {
            // new { } serializes to {}, the empty object that the parameterless calls in this
            // class post as their body.
            string json = CollectHelper.Post(new { }, _serverUrl + "/Collect/GetGroupCount", _token, _userName);
            return json.FromJSON<List<GroupCountInfo>>();
        }

        //-------------------------1688---------------------------------------

        /// <summary>
        /// 1688 得到授权Url
        /// </summary>
        /// <param name="status">状态标记(自行定义,解析后原样返回)</param>
        /// <returns></returns>
        public string GetAuthorizationUrl(string status)
        {
            // Returns Data text with no parsing; a string Data comes back as its bare text,
            // without JSON quotes.
            return CollectHelper.Post(new { Status = status }, _serverUrl + "/Collect/GetAuthorizationUrl", _token, _userName);
        }

        /// <summary>
        /// 1688 获取Token
        /// </summary>
        /// <param name="code">通过GetAuthorizationUrl获取Code</param>
        /// <returns></returns>
        public AlibabaMember GetAccessToken(string code)
        {
            string json = CollectHelper.Post(new { Code = code }, _serverUrl + "/Collect/GetAccessToken", _token, _userName);
            // Yields null when Data cannot be deserialized into AlibabaMember, so callers must
            // check the result before reading any token fields.
            return json.FromJSON<AlibabaMember>();
        }

        public AlibabaMember GetAccessTokenByRefreshtoken(string code)
        {
            // The argument is sent under the key Code, the same body shape as GetAccessToken; only
            // the route differs.
            string json = CollectHelper.Post(new { Code = code }, _serverUrl + "/Collect/GetAccessTokenByRefreshtoken", _token, _userName);
            return json.FromJSON<AlibabaMember>();
        }

        /// <summary>
        /// 1688 刷新Token
        /// </summary>
        /// <param name="refreshToken">GetAccessToken获取的Refresh Token</param>
        /// <param name="accessToken">GetAccessToken获取的 Access Token</param>
        /// <returns></returns>
        public AlibabaMember PostponeToken(string refreshToken, string accessToken)
        {
            // Both tokens travel together in one body, and the renewed member record is
            // deserialized from Data.
            string json = CollectHelper.Post(new { RefreshToken = refreshToken, AccessToken = accessToken }, _serverUrl + "/Collect/PostponeToken", _token, _userName);
            return json.FromJSON<AlibabaMember>();
        }

        /// <summary>
        /// 1688 保存账号信息
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool SaveAliMember(AlibabaMember member)
        {
            // The whole member object is the body, so every serializable property is sent.
            string json = CollectHelper.Post(member, _serverUrl + "/Collect/SaveAliMember", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 1688 获取账号信息列表
        /// </summary>
        /// <returns></returns>
        public AlibabaMember[] GetAlibabaMembers()
        {
            string json = CollectHelper.Post(new { }, _serverUrl + "/Collect/GetAlibabaMembers", _token, _userName);
            // Returns null instead of an empty array when Data does not fit the array shape.
            return json.FromJSON<AlibabaMember[]>();
        }

        /// <summary>
        /// 更新阿里账号信息
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool UpdateAliMember(AlibabaMember member)
        {
            string json = CollectHelper.Post(member, _serverUrl + "/Collect/UpdateAliMember", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 删除阿里账号，同时取消下面的所有店铺绑定
        /// </summary>
        /// <param name="aliId"></param>
        /// <returns></returns>
        public bool DeleteAliMember(long aliId)
        {
            // aliId is a long and is sent as a JSON number under AliId.
            string json = CollectHelper.Post(new { AliId = aliId }, _serverUrl + "/Collect/DeleteAliMember", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 1688 发起授权（阿里后台OAuth授权）
        /// </summary>
        /// <param name="code"></param>
        /// <param name="aliId"></param>
        /// <returns></returns>
        public string AlibabaAuthorization(string code, long aliId)
        {
            // Like GetAuthorizationUrl, returns Data text unparsed.
            return CollectHelper.Post(new { Code = code, AliId = aliId }, _serverUrl + "/Collect/AlibabaAuthorization", _token, _userName);
        }

        /// <summary>
        /// 获取产品采集信息下面的导入记录
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public List<ImportRecordInfo> GetImportRecordInfos(int productId)
        {
            // Sends the id under ProductId, unlike SetImport, which uses CollectProductId for its
            // product id.
            string json = CollectHelper.Post(new { ProductId = productId }, _serverUrl + "/Collect/GetImportRecordInfos", _token, _userName);
            return json.FromJSON<List<ImportRecordInfo>>();
        }

        /// <summary>
        /// Wish CSV上传-生成文件
        /// </summary>
        /// <returns></returns>
        public bool CreateWishFile(string requestData)
        {
            // requestData is wrapped as a string property, so any JSON inside it is sent as
            // escaped text rather than as a nested object.
            string json = CollectHelper.Post(new { RequestData = requestData }, _serverUrl + "/Collect/CreateWishFile", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 获取Wish国家Code
        /// </summary>
        /// <returns></returns>
        public List<JsonCountry> GetWishCountryCode()
        {
            string json = CollectHelper.Post(new { }, _serverUrl + "/Collect/GetWishCountryCode", _token, _userName);
            // Yields null rather than an empty list when Data does not fit.
            return json.FromJSON<List<JsonCountry>>();
        }

        /// <summary>
        /// 获取淘宝国际授权URL
        /// </summary>
        /// <returns></returns>
        public string GetTaobaoGlobalAuthorizationUrl()
        {
            // Posts an empty object and returns Data text unparsed.
            return CollectHelper.Post(new { }, _serverUrl + "/Collect/GetTaobaoGlobalAuthorizationUrl", _token, _userName);
        }
        /// <summary>
        /// 保存淘宝Global授权账号信息
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        public bool SaveTaobaoGlobalMember(TaoBaoGlobalMember member)
        {
            string json = CollectHelper.Post(member, _serverUrl + "/Collect/SaveTaobaoGlobalMember", _token, _userName);
            return bool.Parse(json);
        }
        /// <summary>
        /// 通过返回的code，得到access_token
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public TaoBaoGlobalMember GenerateAccessToken(string code)
        {
            // The code is sent under the key Code, and the member record is deserialized from
            // Data, or null if it does not fit.
            string json= CollectHelper.Post(
              new
              {
                  Code = code
              }, _serverUrl + "/Collect/GenerateAccessToken", _token, _userName);
            return json.FromJSON<TaoBaoGlobalMember>();
        }
        /// <summary>
        /// 刷新令牌，得到access_token
        /// </summary>
        /// <param name="refreshToken"></param>
        /// <returns></returns>
        public TaoBaoGlobalMember GenerateRefreshAccessToken(string refreshToken)
        {
            // The refresh token is sent under RefreshToken, and the result is read the same way as
            // in GenerateAccessToken.
            string json= CollectHelper.Post(new
            {
                RefreshToken = refreshToken
            }, _serverUrl + "/Collect/GenerateRefreshAccessToken", _token, _userName);
            return json.FromJSON<TaoBaoGlobalMember>();
        }
        /// <summary>
        /// 保存需要采集淘宝global产品条件
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int SaveTaobaoGlobalList(TaoBaoSearchCondition condition)
        {
            string json = CollectHelper.Post(condition, _serverUrl + "/Collect/SaveTaobaoGlobalList", _token,_userName);
            // Data text is read as an integer, so Data 5 arrives as "5" and returns 5. Non-integer
            // or out-of-range Data throws.
            return int.Parse(json);
        }
        
        /// <summary>
        /// 删除淘宝Global授权账号信息
        /// </summary>
        /// <param name="sellerId"></param>
        /// <returns></returns>
        public bool DeleteTaobaoGlobalMember(string sellerId)
        {
            // sellerId is a string and is sent as a JSON string under SellerId.
            string json = CollectHelper.Post(new
            {
                SellerId=sellerId
            }, _serverUrl + "/Collect/DeleteTaobaoGlobalMember", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 保存淘宝global账号信息
        /// </summary>
        /// <param name="taoBaoGlobalMember"></param>
        /// <returns></returns>
        public bool UpdateTaobaoGlobalMember(TaoBaoGlobalMember taoBaoGlobalMember)
        {
            // The whole member object is posted, and the outcome is read with bool.Parse like the
            // other writes.
            string json = CollectHelper.Post(taoBaoGlobalMember, _serverUrl + "/Collect/UpdateTaobaoGlobalMember", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 得到授权淘宝global账户
        /// </summary>
        /// <returns></returns>
        public TaoBaoGlobalMember[] GetTaobaoGlobalMembers()
        {
            string json = CollectHelper.Post(new { }, _serverUrl + "/Collect/GetTaobaoGlobalMembers", _token, _userName);
            // Yields null rather than an empty array when Data does not fit.
            return  json.FromJSON<TaoBaoGlobalMember[]>();
        }
    }
}
