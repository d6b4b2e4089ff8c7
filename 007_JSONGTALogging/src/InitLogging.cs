/*
 * Shares one NLog logger named InitLogging; InitLog writes one info-level startup message.
 */
namespace JSON.GTA.Logging
{
	// 使用 NLog.Logger 创建静态成员实例
	using NLog;
	public class InitLogging
	{
		// Logger实例
		public static NLog.Logger logger = NLog.LogManager.GetLogger("InitLogging");
		public static void InitLog()
		{
			logger.Info("log system init");
		}
	}
}
