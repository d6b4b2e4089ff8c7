using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ChinaPostalNew;
using Xunit;

namespace Enterprise.Tests.ChinaPostalNew
{
    public class ChinaPostalNewLabelTests
    {
        /// <summary>
        /// Deletes every saved ChinaPostalNew account and saves a single default one, so the
        /// carrier built next signs with ec-2 and key-2.
        /// </summary>
        static ChinaPostalNewLogistics Carrier()
        {
            foreach (var old in LogisticsClientHelper.GetAccounts(LogisticsCompany.ChinaPostalNew))
                LogisticsClientHelper.DeleteAccount(old.SeqId);
            LogisticsClientHelper.SaveLogistiAccountClient(new LogisticsAccount { LogistCompany = (int)LogisticsCompany.ChinaPostalNew, AccountId = "ec-2", AccountPassword = "key-2", IsDefault = true });
            return new ChinaPostalNewLogistics(LogisticsCompany.ChinaPostalNew);
        }

        [Fact]
        public void GetPdfLabel_SendsTheSignedBarcode_AndDecodesTheHexLabel()
        {
            var carrier = Carrier();
            using (var server = new LocalServer(18002, "{\"success\":true,\"data\":\"255044460A\"}"))
            {
                var label = carrier.GetPdfLabel(new LogisticsPacket { TrackNumber = "LP002CN" }, ShopType.Lazada);

                // The reply's "255044460A" is read two hex digits per byte, which gives these five
                // bytes.
                Assert.Equal(new byte[] { 0x25, 0x50, 0x44, 0x46, 0x0A }, label);
                var request = server.Received();
                Assert.Equal("/pcpErp-web/a/pcp/surface/download", request.Path);
                Assert.Equal("ec-2", request.Form["ecCompanyId"]);
                Assert.Equal("LP002CN", request.Form["barCode"]);
                Assert.Equal("RM", request.Form["pageType"]);
                // base64 of the md5 of the barcode and the key
                Assert.Equal(System.Convert.ToBase64String(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes("LP002CN" + "key-2"))), request.Form["dataDigest"]);
            }
        }
    }
}
