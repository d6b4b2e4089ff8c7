/*
 * Queries the Alliance1688 endpoints for recommended offers, similar offers and search results.
 * Each call returns an array of Union1688Goods deserialized from the reply's Data, or null if the
 * Data does not fit that shape.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.Product;

namespace GTA.Collect.SDK
{
    public class Alliance1688Client : ClientBase
    {
        public Alliance1688Client(string serverUrl, string token, string userName) : base(serverUrl, token, userName)
        {
        }
        public Union1688Goods[] GetCpsRecommendOfferList(int pageNo, int pageSize)
        {
            // Paging goes in one object, so page 2 with 20 per page posts
            // {"PageNo":2,"PageSize":20}.
            string json = CollectHelper.Post(new { PageNo = pageNo, PageSize = pageSize }, _serverUrl + "/Alliance1688/GetCpsRecommendOfferList", _token, _userName);
            return json.FromJSON<Union1688Goods[]>();
        }

        public Union1688Goods[] GetCpsRecommendSameOfferList(Union1688Goods union)
        {
            // The whole goods item is posted back as the body, so all of its serializable
            // properties reach the server.
            string json = CollectHelper.Post(union, _serverUrl + "/Alliance1688/GetCpsRecommendSameOfferList", _token, _userName);   
            return json.FromJSON<Union1688Goods[]>();
        }

        public Union1688Goods[] SearchProduct(UnionSearch search)
        {
            string json = CollectHelper.Post(search, _serverUrl + "/Alliance1688/SearchProduct", _token, _userName);
            return json.FromJSON<Union1688Goods[]>();
        }
    }
}
