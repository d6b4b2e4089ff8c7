using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 记录预报操作方式
    /// </summary>
    public interface IAliForecasRecordDAL
    {
        /// <summary>
        /// 保存预报数据
        /// </summary>
        int Save(AliForecasRecord record);

        /// <summary>
        /// 更新包裹信息
        /// </summary>
        bool Update(AliForecasRecord record);

        /// <summary>
        /// 删除预报记录
        /// </summary>
        bool Delete(AliForecasRecord record);

        /// <summary>
        /// 初始化预报数据
        /// </summary>
        List<AliForecasRecord> GetList();

        /// <summary>
        /// Tells whether a forecast record exists for this packet ID in the given shop.
        /// </summary>
        bool Exist(string packetId, int shopId);

        /// <summary>
        /// 更新包裹的物流详细结果(包裹已经预报成功)
        /// </summary>
        bool UpdateResult(AliForecasRecord record);

        /// <summary>
        /// 删除历史记录
        /// </summary>
        /// <param name="historyDay">保留下来的天数</param>
        bool TimerDelete(int historyDay);

        /// <summary>
        /// 根据包裹code 获取记录--返回第一个
        /// </summary>
        AliForecasRecord GetByPackCode(string packetId, int shopId);
    }
}
