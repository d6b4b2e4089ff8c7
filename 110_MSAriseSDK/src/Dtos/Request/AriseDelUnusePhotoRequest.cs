/*
 * Identifies the one photo-bank image that IAriseImage.DelUnusePhoto removes.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseDelUnusePhotoRequest
    {
        /// <summary>
        /// 唯一id
        /// </summary>
        public long ImageRepositoryId
        {
            get;
            set;
        }
    }
}
