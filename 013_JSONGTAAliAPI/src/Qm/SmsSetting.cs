namespace JSON.GTA.Ali.API.Qm
{
    /// <summary>
    /// 短信设置实体类
    /// </summary>
    public class SmsSetting
    {
        /// <summary>
        /// 构造 短信设置
        /// </summary>
        /// <param name="enable"></param>
        /// <param name="hour"></param>
        public SmsSetting(bool enable, int hour)
        {
            // Immutable after construction; to change a setting, build a new instance and pass it
            // to SetSms.
            EnableSms = enable;
            BeforeHour = hour;
        }
        public bool EnableSms { get; private set; }
        public int BeforeHour { get; private set; }
    }
}
