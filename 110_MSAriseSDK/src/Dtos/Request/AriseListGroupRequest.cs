/*
 * Carries the group id for IAriseImage.ListGroup; the id is a string, not a number.
 */
namespace MS.Arise.SDK.Dtos.Request
{
    public class AriseListGroupRequest
    {
        /// <summary>
        /// 分组ID
        /// </summary>
        public string group_id
        {
            get;
            set;
        }
    }
}
