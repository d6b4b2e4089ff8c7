/*
 * Calls the SizeTemplate endpoints to add, update, delete, fetch and list size templates. Writes
 * return bool.Parse of the reply and throw on non-boolean Data. Reads return FromJSON results,
 * which are null when Data does not fit. Add posts a SizeTemplateModel, Update takes a separate
 * SizeTemplateUpdateModel, and GetList yields SizeTemplateListModel items rather than full models.
 */
using GTA.Collect.Model.SizeTempalte;
using System.Collections.Generic;

namespace GTA.Collect.SDK
{
    public class SizeTemplateClient : ClientBase
    {
        public SizeTemplateClient(string serverUrl, string token, string userName) : base(serverUrl, token, userName)
        {
        }

        /// <summary>
        /// 添加尺码模板
        /// </summary>
        /// <param name="sizeTemplateInsertModel"></param>
        /// <returns></returns>
        public bool Add(SizeTemplateModel sizeTemplateInsertModel)
        {
            string json = CollectHelper.Post(sizeTemplateInsertModel, _serverUrl + "/SizeTemplate/Add", _token, _userName);
            // Returns true only when Data reads as true in any letter case, and throws
            // FormatException for any other text.
            return bool.Parse(json);
        }

        /// <summary>
        /// 更新尺码模板
        /// </summary>
        /// <param name="updateModel"></param>
        /// <returns></returns>
        public bool Update(SizeTemplateUpdateModel updateModel)
        {
            string json = CollectHelper.Post(updateModel, _serverUrl + "/SizeTemplate/Update", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 删除尺码模板
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public bool Delete(int templateId)
        {
            // Delete and GetById share the {"TemplateId": id} body; only the route differs.
            string json = CollectHelper.Post(new { TemplateId = templateId }, _serverUrl + "/SizeTemplate/Delete", _token, _userName);
            return bool.Parse(json);
        }

        /// <summary>
        /// 根据Id得到尺码模板信息
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public SizeTemplateModel GetById(int templateId)
        {
            string json = CollectHelper.Post(new { TemplateId = templateId }, _serverUrl + "/SizeTemplate/GetById", _token, _userName);
            return json.FromJSON<SizeTemplateModel>();
        }

        /// <summary>
        /// 得到尺码模板列表
        /// </summary>
        /// <returns></returns>
        public List<SizeTemplateListModel> GetList()
        {
            // Posts a JSON string literal rather than an object, the same body that
            // CategoryClient.GetParentCategory sends.
            string json = CollectHelper.Post("", _serverUrl + "/SizeTemplate/GetList", _token, _userName);
            return json.FromJSON<List<SizeTemplateListModel>>();
        }
    }
}
