/*
 * Path list for IAriseImage.QueryPhotoBankImageByPaths, so several images can be looked up in one
 * request.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseQueryPhotoBankImageByPathsRequest
    {
        /// <summary>
        /// paths
        /// </summary>
        public string[] paths
        {
            get;
            set;
        }
    }
}
