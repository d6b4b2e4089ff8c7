/*
 * Writes a channel file under bin/Config/Winit below the test's base directory and checks that
 * CompanyInfoConfig.GetConfig turns it into typed settings. SubmitConfig entries come first, then
 * PrintConfig entries, and each DisplayType picks the settings class.
 */
using System;
using System.IO;
using System.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;
using Xunit;

namespace Enterprise.Tests.GarnevexLogisticsSdk
{
    public class CompanyInfoConfigTests
    {
        [Fact]
        public void ChannelFileBecomesTypedSettings()
        {
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "Config", "Winit");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Express.json"),
                "{\"SubmitConfig\":[{\"Code\":\"Insure\",\"Title\":\"Insure\",\"DisplayType\":\"Select\",\"Rule\":\"x\",\"Options\":[{\"Code\":\"Y\",\"Title\":\"Yes\"}]},{\"Code\":\"From\",\"Title\":\"From\",\"DisplayType\":\"Address\"}]," +
                "\"PrintConfig\":[{\"Code\":\"Size\",\"Title\":\"Size\",\"DisplayType\":\"Radio\",\"Options\":[{\"Code\":\"A4\",\"Title\":\"A4\"}]}]}");

            var configs = CompanyInfoConfig.GetConfig(LogisticsCompanyEnum.Winit, "Express");

            var select = Assert.IsType<ConfigSelect>(configs[0]);
            // The entry carries a Rule, and the resulting select must come back required.
            Assert.True(select.IsRequired);
            // An option's Code becomes Value in a select, but Name in a radio's options below.
            Assert.Equal("Y", select.Options.Single().Value);
            Assert.True(Assert.IsType<ConfigAddress>(configs[1]).FixedAddress);
            Assert.Equal("A4", Assert.IsType<ConfigRadio>(configs[2]).Options.Single().Name);
        }
    }
}
