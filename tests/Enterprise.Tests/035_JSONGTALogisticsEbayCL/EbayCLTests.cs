using System;
using JSON.GTA.Logistics.EbayCL;
using Xunit;

namespace Enterprise.Tests.EbayCL
{
    // The package request is built by the order window's model, which holds the window (a WPF type) and so
    // cannot load under Mono; the timestamp that every request carries comes from the plug-in's helper.
    public class EbayCLTests
    {
        [Fact]
        public void Timestamp_IsUnixTimeInMilliseconds()
        {
            var now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;

            Assert.InRange(Helper.Tmestamp(), now - 60000, now + 60000);
        }
    }
}
