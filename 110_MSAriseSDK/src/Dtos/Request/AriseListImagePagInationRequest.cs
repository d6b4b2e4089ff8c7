namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 请求参数
    /// </summary>
    public class AriseListImagePagInationRequest
    {
        /// <summary>
        /// current_page
        /// </summary>
        public int current_page
        {
            get;
            set;
        }
        /// <summary>
        /// group_id
        /// </summary>
        public string group_id
        {
            get;
            set;
        }
        /// <summary>
        /// location_type 地域
        /// </summary>
        public string location_type
        {
            get;
            set;
        }
        /// <summary>
        /// page_size
        /// </summary>
        public int page_size
        {
            get;
            set;
        }
    }
}
