using System.Runtime.CompilerServices;
using System.Web.Util;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Enterprise.Tests
{
    internal static class TestSetup
    {
        /// <summary>
        /// Under Mono the first use of System.Web's encoder (HttpUtility) looks for its settings in the web
        /// configuration, which then takes over ConfigurationManager and hides this assembly's app.config.
        /// Giving the encoder up front keeps app.config in force for the whole run.
        /// </summary>
        [ModuleInitializer]
        internal static void KeepAppConfig()
        {
            HttpEncoder.Current = HttpEncoder.Default;
        }
    }
}
