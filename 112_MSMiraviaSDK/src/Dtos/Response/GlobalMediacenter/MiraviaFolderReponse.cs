/*
 * Models a folder query response: the result inherits the common media center fields and lists
 * folders, each with an id, a name and a parent folder id.
 */
namespace MS.Miravia.SDK.Dtos.Response.GlobalMediacenter
{
    public class QueryFolderResponse
    {
        public QueryFolderResult result { get; set; }
    }

    public class QueryFolderResult : GlobalMediacenterResult
    {
        public FolderInfo[] folder_list { get; set; }
    }

    public class FolderInfo
    {
        /// <summary>
        /// 文件夹ID
        /// </summary>
        public long id { get; set; }

        /// <summary>
        /// 文件夹名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 父文件夹ID
        /// </summary>
        public long parent_folderId { get; set; }
    }
}
