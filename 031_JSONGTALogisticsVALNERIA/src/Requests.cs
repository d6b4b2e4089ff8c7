using System;

namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// The label request's data: the waybill codes, {"code":[...]}.
    /// </summary>
    internal class LabelRequest<T>
    {
        public LabelRequest(T code)
        {
            this.code = code;
        }

        public T code { get; private set; }
    }

    /// <summary>
    /// The stock query's paramsJson, a single field holding the warehouse id; its name is in no file, so the
    /// query is refused.
    /// </summary>
    internal class StockQuery<T>
    {
        public StockQuery(T warehouseId)
        {
            throw new NotSupportedException("库存查询(GetStockInfo)参数中仓库字段的名称不在任何文件中，无法查询库存");
        }
    }
}
