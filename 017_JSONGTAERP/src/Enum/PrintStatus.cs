/*
 * Two flag bits; the OR of both gives 3, and 0 means neither.
 */
using System;

namespace JSON.GTA.ERP.Enum
{
    /// <summary>
    /// 打印状态（配货单、面单各一位）
    /// </summary>
    [Flags]
    public enum PrintStatus
    {
        PickingPrintedAndLogisticsUnprint = 1,
        PickingUnprintAndLogisticsPrinted = 2
    }
}
