/*
 * Two input windows. One takes the account id and token and saves them through Common; the other
 * edits the sender address in place and writes it to its file. Each is opened through its static
 * ShowDialog, which returns true when the user accepts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.ESB
{
    /// <summary>
    /// Sets the ESB account: the account id and its token.
    /// </summary>
    public class Login : InputWindowBase
    {
        private readonly TextBox accountId, token;

        private Login()
            : base("E速宝账号")
        {
            // Loads the saved account first so the id box is prefilled; the token box always
            // starts empty, so the token must be typed again each time.
            Common.Current.GetAccount();
            accountId = AddTextBox("账号：", Common.Current.AccountId, false);
            token = AddTextBox("Token：", null, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            // Both boxes are required, with blank or whitespace counting as empty; the trimmed
            // values are saved and the account is reread.
            if (string.IsNullOrWhiteSpace(accountId.Text) || string.IsNullOrWhiteSpace(token.Text))
            {
                MessageBoxHelper.ShowMessage("账号和Token不能为空");
                return false;
            }
            Common.Current.SetAccount(accountId.Text.Trim(), token.Text.Trim());
            return true;
        }

        public static bool ShowDialog(Window owner)
        {
            // Called off the UI thread, it runs itself again through the dispatcher and returns
            // that result.
            if (!Application.Current.IsUIThread())
                return (bool)Application.Current.Dispatcher.Invoke(new Func<Window, bool>(ShowDialog), owner);
            return new Login { Owner = owner }.ShowDialog() == true;
        }
    }

    /// <summary>
    /// Edits the sender address sent with each order and saves it.
    /// </summary>
    public class AddressInfo : InputWindowBase
    {
        private readonly SendAddressInfo address;
        private readonly TextBox company, contact, country, province, city, street, tel, postCode;

        private AddressInfo(SendAddressInfo address, string title)
            : base(title)
        {
            // With no address given, a new one is filled in and saved.
            this.address = address ?? new SendAddressInfo();
            company = AddTextBox("公司：", this.address.SendCompany, false);
            contact = AddTextBox("联系人：", this.address.SendContact, false);
            country = AddTextBox("国家：", this.address.SendCountry, false);
            province = AddTextBox("省/州：", this.address.SendProvince, false);
            city = AddTextBox("城市：", this.address.SendCity, false);
            street = AddTextBox("地址：", this.address.SendAddress, false);
            tel = AddTextBox("电话：", this.address.SendTel, false);
            postCode = AddTextBox("邮编：", this.address.SendPostCode, false);
            AddButtons();
        }

        protected override bool Accept()
        {
            // All eight fields are overwritten from the trimmed boxes and the given object changes
            // in place. The whole address is then written, with no field required.
            address.SendCompany = company.Text.Trim();
            address.SendContact = contact.Text.Trim();
            address.SendCountry = country.Text.Trim();
            address.SendProvince = province.Text.Trim();
            address.SendCity = city.Text.Trim();
            address.SendAddress = street.Text.Trim();
            address.SendTel = tel.Text.Trim();
            address.SendPostCode = postCode.Text.Trim();
            Common.WriteAddess(address);
            return true;
        }

        public static bool ShowDialog(SendAddressInfo address, Window owner, string title)
        {
            return new AddressInfo(address, title) { Owner = owner }.ShowDialog() == true;
        }
    }
}
