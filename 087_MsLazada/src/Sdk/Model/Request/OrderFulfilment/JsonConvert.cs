/*
 * Holds a shipping allocation type and a document format enum; the allocation members carry
 * Description texts equal to their names.
 */
using System.ComponentModel;

namespace Ms.Lazada.Sdk.Model.Request.OrderFulfilment
{
    /// <summary>
    /// 分配类型
    /// </summary>
    public enum ShippingAllocateType
    {
        [Description("NTFS")]
        NTFS,
        [Description("TFS")]
        TFS
    }

    /// <summary>
    /// 文件类型
    /// </summary>
    public enum DocTypeEnum
    {
        HTML,
        PDF
    }
}
