/*
 * Identifies a single image repository entry, by id, to delete.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaDelUnusePhotoRequest
    {
        /// <summary>
        /// 图片id
        /// </summary>
        public long ImageRepositoryId { get; set; }
    }
}
