/*
 * Lazada shipping allocation modes. Each Description equals its member name, with NTFS = 0 and TFS
 * = 1.
 */
using System.ComponentModel;

namespace Garnevex.Logistics.Sdk.Logistics.Lazada.Request
{
    public enum ShippingAllocateType
    {
        /// <summary>
        /// 菜鸟揽收
        /// </summary>
        [Description("NTFS")]
        NTFS = 0,

        /// <summary>
        /// 集货
        /// </summary>
        [Description("TFS")]
        TFS = 1
    }
}
