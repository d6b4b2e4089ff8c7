/*
 * Sends every NLog level to an in-memory target laid out as logger|level|message, then checks that
 * InitLog writes "log system init" at Info from a logger named InitLogging.
 */
using JSON.GTA.Logging;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Enterprise.Tests.Logging
{
    public class InitLoggingTests
    {
        [Fact]
        public void InitLog_WritesTheStartMessageThroughTheSharedLogger()
        {
            var target = new MemoryTarget { Layout = "${logger}|${level}|${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(target);
            NLog.LogManager.Configuration = config;

            InitLogging.InitLog();

            Assert.Contains("InitLogging|Info|log system init", target.Logs);
        }
    }
}
