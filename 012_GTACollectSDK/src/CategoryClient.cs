/*
 * Reads categories from the Category endpoints through CollectHelper.Post and deserializes Data
 * into a list of CategoryInfo. A reply that does not fit that shape yields null rather than an
 * exception.
 */
using GTA.Collect.Model.SizeProperty;
using System.Collections.Generic;

namespace GTA.Collect.SDK
{
    public class CategoryClient : ClientBase
    {
        public CategoryClient(string serverUrl, string token, string userName) : base(serverUrl, token, userName)
        {
        }

        /// <summary>
        /// 获取父级目录
        /// </summary>
        /// <returns></returns>
        public List<CategoryInfo> GetParentCategory()
        {
            // The body is serialized as a JSON string literal, not an object, while GetById sends
            // {"CategoryId": id}.
            string json = CollectHelper.Post("", _serverUrl + "/Category/GetParentCategory", _token, _userName);
            return json.FromJSON<List<CategoryInfo>>();
        }

        /// <summary>
        /// 根据ID获取分类
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public List<CategoryInfo> GetById(int categoryId)
        {
            string json = CollectHelper.Post(new { CategoryId = categoryId }, _serverUrl + "/Category/GetById", _token, _userName);
            return json.FromJSON<List<CategoryInfo>>();
        }
    }
}
