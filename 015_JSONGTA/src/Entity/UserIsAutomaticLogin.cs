namespace JSON.GTA.Entity
{
    /// <summary>
    /// 检测配表数据
    /// </summary>
    public class UserIsAutomaticLogin
    {
        /// <summary>
        /// 用户名
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// 是否自动登录
        /// </summary>
        public bool AutomaticLogin { get; set; }
    }
}
