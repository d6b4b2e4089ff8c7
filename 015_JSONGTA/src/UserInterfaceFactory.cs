/*
 * Supplies process-wide ICommon and IMessage implementations. The static constructor creates both
 * once, on first use of the class, from JSON.GTA.ControlLibrary.dll under AppUtility.ExecPath.
 * Callers only read the two properties.
 */
using System.IO;
using JSON.GTA.UserInterface;

namespace JSON.GTA
{
    public class UserInterfaceFactory
    {
        static UserInterfaceFactory()
        {
            UserInterfaceFactory.Common = JSON.GTA.Utilities.AssemblyUtility.CreateInstance<ICommon>(Path.Combine(AppUtility.ExecPath, "JSON.GTA.ControlLibrary.dll"), "JSON.GTA.UserInterface.Common", new object[0]);
            UserInterfaceFactory.Message = JSON.GTA.Utilities.AssemblyUtility.CreateInstance<IMessage>(Path.Combine(AppUtility.ExecPath, "JSON.GTA.ControlLibrary.dll"), "JSON.GTA.UserInterface.Message", new object[0]);
        }

        public static ICommon Common { get; private set; }

        public static IMessage Message { get; private set; }
    }
}
