using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using System.Data.SQLite;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Image store scoped by CurrentShop. SaveImages reports the highest sort value through the ref
    /// argument, so successive batches can carry on from it.
    /// </summary>
    public interface IImageDAL : IBaseDAL
    {
        /// <summary>
        /// 删除图片表数据
        /// </summary>
        void DeleteImages();

        /// <summary>
        /// 根据图片的id 删除数据
        /// </summary>
        bool DeleteImage(long imageId);

        /// <summary>
        /// 删除图片表数据
        /// </summary>
        bool DeleteImageByGroupId(long groupId);

        /// <summary>
        /// 分页获取Image数据
        /// </summary>
        AliImage2[] GetPageItems(long? groupId, int currentPage, int pageSize, out int totalCount, string SortingWayName, string SerchText ,HasReferenceImage filterReference);

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="images">图片</param>
        /// <param name="sort">最大的sort值</param>
        void SaveImages(AliImage2[] images, ref long sort);

    }
}
