/*
 * Checks that UserInterfaceFactory gives the control library's Common and Message types, and that
 * Common.ExceMethod throws MissingMethodException for a name it lacks.
 */
using System;
using JSON.GTA.UserInterface;
using JSON.GTA;
using Xunit;

namespace Enterprise.Tests.ControlLibrary
{
    public class UserInterfaceTests
    {
        // The core library's factory loads both services from JSON.GTA.ControlLibrary.dll beside the program.
        [Fact]
        public void Factory_LoadsCommonAndMessageFromTheControlLibrary()
        {
            Assert.IsType<Common>(UserInterfaceFactory.Common);
            Assert.IsType<Message>(UserInterfaceFactory.Message);
        }

        [Fact]
        public void ExceMethod_RefusesAMethodItDoesNotHave()
        {
            // sell is a name Common does not have, so the call must throw rather than return.
            Assert.Throws<MissingMethodException>(() => new Common().ExceMethod("sell", "?moduleId=1"));
        }
    }
}
