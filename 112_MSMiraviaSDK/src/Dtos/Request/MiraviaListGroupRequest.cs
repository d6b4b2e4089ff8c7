/*
 * Lists the image groups beneath the parent group given by group_id.
 */
namespace MS.Miravia.SDK.Dtos.Request
{
    public class MiraviaListGroupRequest
    {
        /// <summary>
        /// 父分组ID
        /// </summary>
        public string group_id { get; set; }
    }
}
