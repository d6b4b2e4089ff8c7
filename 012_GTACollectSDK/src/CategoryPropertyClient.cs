/*
 * Fetches one category's properties by posting {"CategoryId": id} to the CategoryProperty route.
 * Data is deserialized into a list of CategoryPropertyInfo, or null when it does not fit.
 */
using GTA.Collect.Model.SizeProperty;
using System.Collections.Generic;

namespace GTA.Collect.SDK
{
    public class CategoryPropertyClient : ClientBase
    {
        public CategoryPropertyClient(string serverUrl, string token, string userName) : base(serverUrl, token, userName)
        {
        }

        /// <summary>
        /// 根据分类ID获取属性信息
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public List<CategoryPropertyInfo> GetByCategoryId(int categoryId)
        {
            string json = CollectHelper.Post(new { CategoryId = categoryId }, _serverUrl + "/CategoryProperty/GetByCategoryId", _token, _userName);
            return json.FromJSON<List<CategoryPropertyInfo>>();
        }
    }
}
