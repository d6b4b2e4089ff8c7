/*
 * Tests the plug-in-loaded carrier's tracking query on port 18060, and the order window model's
 * refusal to submit. Carrier() saves a refresh and an access token, clears Helper.Account and
 * builds the carrier through the loader, so each tracking test starts from the saved account. The
 * submit test calls the non-public Submit by reflection on a model created without running its
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LogisticsPlugins = JSON.GTA.LogisticsPlugins;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.WangJiOverseas;
using Helper = JSON.GTA.Logistics.WangJiOverseas.Helper;
using Xunit;

namespace Enterprise.Tests.WangJiOverseas
{
    // The carrier at WangJiOverseas:Host (port 18060), created by the start's plug-in loader.
    public class WangJiOverseasTests
    {
        private static ILogistics2 Carrier()
        {
            LogisticsClientHelper.Save(LogisticsCompany.Wangji_Overseas, new[] { "refresh-60", "access-60" });
            // Helper.Account is static. Clearing it keeps an account set by an earlier test from
            // carrying over into this one.
            Helper.Account = null;
            return (ILogistics2)LogisticsPlugins.Load(AppDomain.CurrentDomain.BaseDirectory, new List<string>())
                .Single(p => p.Company == LogisticsCompany.WangJiOverseas).Make();
        }

        [Fact]
        public void QueryLogisticsInfo_SendsTheSavedAccessToken_AndReadsTheTrackCode()
        {
            var carrier = Carrier();
            using (var server = new LocalServer(18060, "{\"meta\":{\"success\":true,\"code\":\"0\"},\"data\":{\"trackCode\":\"WJ0001\"}}"))
            {
                var result = carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "77", ActualCarrier = "WJ" }, ShopType.Lazada);

                var request = server.Received();
                // PostAccountId 77 is the last path segment, and the second saved value is sent as
                // the access_token header.
                Assert.Equal("/api/public/getServerProvider/77", request.Path);
                Assert.Equal("access-60", request.Headers["access_token"]);
                Assert.Equal("WJ0001", result.TrackingNumber);
                // The reply holds no carrier, so ActualCarrier WJ comes from the package passed
                // in.
                Assert.Equal("WJ", result.ActualCarrier);
            }
        }

        [Fact]
        public void QueryLogisticsInfo_AFailedMeta_GivesTheServersMessage()
        {
            var carrier = Carrier();
            using (new LocalServer(18060, "{\"meta\":{\"success\":false,\"code\":\"401\",\"message\":\"token expired\"}}"))
            {
                var error = Assert.Throws<Exception>(() => carrier.QueryLogisticsInfo(new LogisticsPackage { PostAccountId = "77" }, ShopType.Lazada));

                // A meta with success false makes the query throw, with meta.message as the text.
                Assert.Equal("token expired", error.Message);
            }
        }

        // Once for the carriers whose files hold no create-order request: the submit is refused, saying so.
        [Fact]
        public void Submit_NoFileHoldsTheRequest_TheOrderSaysWhatIsMissing()
        {
            var order = new WangJiOverseasOrder(new LogisticsOrder2 { Number = "SO-60", OldLogistics = new LogisticsResult2("", ""), Receiver = new Receiver { Name = "Ann", Country = new Country2 { Code = "DE" } } });
            // The order window's model without its window.
            var model = (ViewModels)FormatterServices.GetUninitializedObject(typeof(ViewModels));
            // Found by its single WangJiOverseasOrder parameter among the non-public instance
            // methods.
            var submit = typeof(ViewModels).GetMethod("Submit", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(WangJiOverseasOrder) }, null);

            Assert.False((bool)submit.Invoke(model, new object[] { order }));
            // The error message names the create-order request, and the order stays unsubmitted.
            Assert.Contains("创建运单", order.ErrorMessage);
            Assert.False(order.IsSubmitted);
        }
    }
}
