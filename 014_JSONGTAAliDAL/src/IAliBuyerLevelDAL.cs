namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// 买家等级 数据库操作
    /// </summary>
    public interface IAliBuyerLevelDAL
    {
        /// <summary>
        /// 获取买家等级
        /// </summary>
        /// <param name="buyerCn">买方Cn</param>
        /// <returns></returns>
        string GetBuyerLevel(string buyerCn);

        /// <summary>
        /// 保存或更新买家等级
        /// </summary>
        /// <param name="buyerCn">买方账号</param>
        /// <param name="level">等级</param>
        /// <returns></returns>
        bool SaveOrReplate(string buyerCn, string level);
    }
}
