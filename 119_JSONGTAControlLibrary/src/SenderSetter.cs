/*
 * Edits the current shop's default sender address in ten text boxes filled from AddresserBLL, or
 * left blank when the shop has none. Accept trims each field into the same Addresser object and
 * saves it back for AppContext.CurrentShop. The constructor is private, so the static ShowDialog
 * is the only way to open the window.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Edits the current shop's sender address, which carriers read as the shipper.
    /// </summary>
    public class SenderSetter : InputWindowBase
    {
        readonly Addresser addresser;
        readonly TextBox name, company, country, province, city, street, zip, tel, mobile, email;

        SenderSetter()
            : base("发件人地址")
        {
            // A shop with no saved address gets a new empty Addresser, which Accept then saves as
            // its first address.
            addresser = AddresserBLL.EnsureInstance().GetShopDefaultAddress(AppContext.CurrentShop) ?? new Addresser();
            name = AddTextBox("姓名：", addresser.Name, false);
            company = AddTextBox("公司：", addresser.Company, false);
            country = AddTextBox("国家（二字码）：", addresser.Country, false);
            province = AddTextBox("省/州：", addresser.Province, false);
            city = AddTextBox("城市：", addresser.City, false);
            street = AddTextBox("地址：", addresser.Street, false);
            zip = AddTextBox("邮编：", addresser.Zip, false);
            tel = AddTextBox("电话：", addresser.Tel, false);
            mobile = AddTextBox("手机：", addresser.Mobile, false);
            email = AddTextBox("邮箱：", addresser.Email, false);
            AddButtons();
        }

        /// <summary>
        /// No field is checked: empty boxes are saved as empty strings and Accept always answers
        /// true.
        /// </summary>
        protected override bool Accept()
        {
            addresser.Name = name.Text.Trim();
            addresser.Company = company.Text.Trim();
            addresser.Country = country.Text.Trim();
            addresser.Province = province.Text.Trim();
            addresser.City = city.Text.Trim();
            addresser.Street = street.Text.Trim();
            addresser.Zip = zip.Text.Trim();
            addresser.Tel = tel.Text.Trim();
            addresser.Mobile = mobile.Text.Trim();
            addresser.Email = email.Text.Trim();
            AddresserBLL.EnsureInstance().SaveShopDefaultAddress(AppContext.CurrentShop, addresser);
            return true;
        }

        /// <summary>
        /// True only when the window closed with DialogResult true, that is after Accept saved the
        /// address.
        /// </summary>
        public static bool ShowDialog(Window owner)
        {
            return new SenderSetter { Owner = owner }.ShowDialog() == true;
        }
    }
}
