using System.Runtime.CompilerServices;
using System.Threading;

namespace Enterprise.Tests.JSONGTA
{
    internal static class MainThreadSetup
    {
        /// <summary>
        /// AppContext's static constructor takes the context of the thread that first touches it as the program's
        /// main thread and keeps that operation open for the whole run. On a test's own thread that context is
        /// xunit's, which waits for every open operation before it ends the test, so the test would never end.
        /// As the program does at start-up, a thread of its own (no context of a test) touches it first.
        /// </summary>
        [ModuleInitializer]
        internal static void StartAppContext()
        {
            var main = new Thread(() => RuntimeHelpers.RunClassConstructor(typeof(JSON.GTA.AppContext).TypeHandle));
            main.Start();
            main.Join();
        }
    }
}
