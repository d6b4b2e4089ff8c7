using System;
using JSON.GTA.UserInterface;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.ControlLibrary
{
    public class UserInterfaceTests
    {
        static readonly string LibraryFile = typeof(Common).Assembly.Location;

        // The core library finds both services by these names in JSON.GTA.ControlLibrary.dll.
        [Fact]
        public void CoreLoader_FindsCommonAndMessageByName()
        {
            Assert.IsType<Common>(AssemblyUtility.CreateInstance<ICommon>(LibraryFile, "JSON.GTA.UserInterface.Common", new object[0]));
            Assert.IsType<Message>(AssemblyUtility.CreateInstance<IMessage>(LibraryFile, "JSON.GTA.UserInterface.Message", new object[0]));
        }

        [Fact]
        public void ExceMethod_RefusesAMethodItDoesNotHave()
        {
            Assert.Throws<MissingMethodException>(() => new Common().ExceMethod("sell", "?moduleId=1"));
        }
    }
}
