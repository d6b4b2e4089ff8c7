namespace JSON.GTA.Entity
{
    /// <summary>
    /// filter的接口
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// 筛选方法
        /// </summary>
        /// <param name="searchText">筛选的关键字</param>
        /// <returns>true符合,false不符合</returns>    
        bool IsMatch(string searchText);
    }
}
