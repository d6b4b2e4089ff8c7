using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Receipt records keyed by logistics number, with no shop argument. Both GetPackageRecord and
    /// CheckIsSubmitted take that number and return a bool. GetAliReceiptRecords returns one page.
    /// </summary>
    public interface IReceiptRecordDAL
    {
        /// <summary>
        /// 保存交运订单
        /// </summary>
        /// <param name="aliReceiptRecord">交运订单</param>
        bool SaveReceiptRecord(AliReceiptRecord aliReceiptRecord);

        /// <summary>
        /// 分页获取交运订单数据
        /// </summary>
        ListResult<AliReceiptRecord> GetAliReceiptRecords(int pageIndex, int pageSize, Entity.SubmitRecord.ReceiptFilter receiptFilter);

        /// <summary>
        /// 通过物流订单号 判断是否已经存在记录
        /// </summary>
        bool GetPackageRecord(string lplNumber);

        /// <summary>
        /// 更新交运订单
        /// </summary>
        bool UpdateReceiptRecord(AliReceiptRecord aliReceiptRecord);

        /// <summary>
        /// 判断该物流是否已经交运成功
        /// </summary>
        bool CheckIsSubmitted(string lplNumber);
    }
}
