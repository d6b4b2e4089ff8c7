using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 图片银行相关的接口
    /// </summary>
    public interface IImageAPI : IMustHaveShopInfo
    {
        /// <summary>
        /// 删除未使用的图片本身
        /// </summary>
        /// <param name="imageRepositoryId">图片本身ID</param>
        /// <returns></returns>
        bool DelUnUsePhoto(long imageRepositoryId);

        /// <summary>
        /// 获取图片银行的容量和已用容量
        /// </summary>
        /// <param name="capicity">容量(B)</param>
        /// <param name="useage">已用容量(B)</param>
        /// <returns></returns>
        bool GetPhotoBankInfo(out long capicity, out long useage);

        /// <summary>
        /// 查找分组(子分组)
        /// </summary>
        /// <param name="groupId">父分组ID,为空则查询顶级分组</param>
        /// <returns></returns>
        AliImageGroup2[] ListGroup(long? groupId);

        /// <summary>
        /// 查找列表-分页
        /// </summary>
        /// <param name="locationType">查询范围</param>
        /// <param name="groupId">分组ID</param>
        /// <param name="currentPage">当前页</param>
        /// <param name="pageSize">每页行数</param>
        /// <param name="totalCount">总行数</param>
        /// <returns></returns>
        AliImage2[] ListImagePagination(ImageLocationType locationType, long? groupId, int currentPage, int pageSize, out int totalCount);

        /// <summary>
        /// 查询图片银行图片
        /// </summary>
        /// <param name="imageUris"></param>
        /// <returns></returns>
        string[] QueryPhotoBankImageByPaths(string[] imageUris);

        /// <summary>
        /// 上传图片至图片银行
        /// </summary>
        /// <param name="imageURL">本地图片地址</param>
        /// <param name="imageName">存储到图片银行里的图片名称</param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        UploadImageResult UploadImage(string imageURL, string imageName, long? groupId = null);

        /// <summary>
        /// 上传图片到临时仓库
        /// </summary>
        /// <param name="imageURL">本地图片地址</param>
        /// <param name="imageName">图片名称</param>
        /// <returns></returns>
        string UploadTempImage(string imageURL, string imageName);

        /// <summary>
        /// 通过Oss上传
        /// </summary>
        /// <param name="imageUrl"></param>
        /// <param name="folder"></param>
        /// <param name="isUploadWebImg"></param>
        /// <param name="bucketName"></param>
        /// <returns></returns>
        string UploadImageByOss(string imageUrl, string folder, bool isUploadWebImg, OssBucketName bucketName);
    }
}
