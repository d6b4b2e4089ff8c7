/*
 * Checks settings and carrier accounts that persist between instances. SettingBLL stores values by
 * key, and LogisticsClientHelper keeps accounts per carrier, with a SeqId assigned on first save.
 */
using System.Linq;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using Xunit;

namespace Enterprise.Tests.JSONGTA
{
    public class CarrierSettingsTests
    {
        /// <summary>
        /// A second CreateInstance reads the saved value back. GetTax(77) reads the key "Tax77". A
        /// key that was never saved gives an empty string rather than null.
        /// </summary>
        [Fact]
        public void Settings_AreSavedAndReadBack()
        {
            var bll = SettingBLL.CreateInstance();
            bll.SaveSetting(SettingKeys.DefaultBrowser, "True");
            bll.SaveSetting("Tax77", "IM2760000001");

            Assert.Equal("True", SettingBLL.CreateInstance().GetSetting(SettingKeys.DefaultBrowser));
            Assert.Equal("IM2760000001", bll.GetTax(77));
            Assert.Equal(string.Empty, bll.GetSetting("NeverSaved"));
        }

        [Fact]
        public void CarrierAccounts_AreKeptPerCarrier_UpdatedAndDeleted()
        {
            // Removes accounts left by earlier runs, so the order and counts below start from
            // none.
            foreach (var old in LogisticsClientHelper.GetAccounts(LogisticsCompany.CydaTix))
                LogisticsClientHelper.DeleteAccount(old.SeqId);
            var account = new LogisticsAccount { LogistCompany = (int)LogisticsCompany.CydaTix, AccountId = "c1", AccountPassword = "k1", IsDefault = true };

            Assert.True(LogisticsClientHelper.SaveLogistiAccountClient(account));
            // Saving a new account sets its SeqId, which the later update and delete rely on.
            Assert.NotEqual(0, account.SeqId);
            account.AccountPassword = "k2";
            // Saves the existing account with its changed password together with a new one. The
            // result lists c1 then c2, and another carrier's accounts do not include them.
            Assert.True(LogisticsClientHelper.SaveLogistiAccount(new[] { account, new LogisticsAccount { LogistCompany = (int)LogisticsCompany.CydaTix, AccountId = "c2" } }));

            var saved = LogisticsClientHelper.GetAccountsClient(LogisticsCompany.CydaTix);
            Assert.Equal(new[] { "c1", "c2" }, saved.Select(a => a.AccountId));
            Assert.Equal("k2", saved.Single(a => a.IsDefault).AccountPassword);
            Assert.DoesNotContain(LogisticsClientHelper.GetAccounts(LogisticsCompany.Calrevia), a => a.AccountId == "c1");

            Assert.True(LogisticsClientHelper.DeleteAccountClient(account.SeqId));
            // Deleting the same SeqId a second time returns false because the row is already gone.
            Assert.False(LogisticsClientHelper.DeleteAccount(account.SeqId));
            Assert.Equal(new[] { "c2" }, LogisticsClientHelper.GetAccounts(LogisticsCompany.CydaTix).Select(a => a.AccountId));
        }
    }
}
