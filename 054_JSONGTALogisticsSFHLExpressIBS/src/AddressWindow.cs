/*
 * Builds a form of text boxes for the sender address (model.Sender) and the Korean customs codes
 * (model.Sender1), each prefilled from the model. Accept writes the trimmed text back into the
 * same two objects and then saves both through the model.
 */
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.SFHLExpressIBS
{
    /// <summary>
    /// Edits the pickup address and the Korean customs identifiers of the order window's model and saves both.
    /// </summary>
    public class AddressWindow : InputWindowBase
    {
        readonly ViewModels model;
        /// <summary>
        /// One box per saved field; the order of the AddTextBox calls sets the order of rows on the
        /// form.
        /// </summary>
        readonly TextBox contact, company, tel, mobile, country, province, city, county, address, postCode, cuc, birthDate, ccuc, brNo;

        public AddressWindow(ViewModels model)
            : base("寄件人信息")
        {
            this.model = model;
            // Sender holds the address and Sender1 holds the certificate codes. Both must be
            // non-null, because their members are read directly.
            var sender = model.Sender;
            var certificates = model.Sender1;
            contact = AddTextBox("寄件人：", sender.SendContact, false);
            company = AddTextBox("公司：", sender.SendCompany, false);
            tel = AddTextBox("电话：", sender.SendTel, false);
            mobile = AddTextBox("手机：", sender.SendMobile, false);
            country = AddTextBox("国家（二字码）：", sender.SendCountry, false);
            province = AddTextBox("省：", sender.SendProvince, false);
            city = AddTextBox("城市：", sender.SendCity, false);
            county = AddTextBox("区/镇：", sender.SendCounty, false);
            address = AddTextBox("地址：", sender.SendAddress, false);
            postCode = AddTextBox("邮编：", sender.SendPostCode, false);
            cuc = AddTextBox("韩国个人清关编码(CUC)：", certificates.CUC, false);
            birthDate = AddTextBox("韩国个人出生日期：", certificates.BirthDate, false);
            ccuc = AddTextBox("韩国公司清关编码(CCUC)：", certificates.CCUC, false);
            brNo = AddTextBox("韩国公司注册号：", certificates.BrNo, false);
            AddButtons();
        }

        /// <summary>
        /// Checks no field, so blank entries are saved as empty strings, and it always returns
        /// true.
        /// </summary>
        protected override bool Accept()
        {
            var sender = model.Sender;
            sender.SendContact = contact.Text.Trim();
            sender.SendCompany = company.Text.Trim();
            sender.SendTel = tel.Text.Trim();
            sender.SendMobile = mobile.Text.Trim();
            sender.SendCountry = country.Text.Trim();
            sender.SendProvince = province.Text.Trim();
            sender.SendCity = city.Text.Trim();
            sender.SendCounty = county.Text.Trim();
            sender.SendAddress = address.Text.Trim();
            sender.SendPostCode = postCode.Text.Trim();
            model.Sender1.CUC = cuc.Text.Trim();
            model.Sender1.BirthDate = birthDate.Text.Trim();
            model.Sender1.CCUC = ccuc.Text.Trim();
            model.Sender1.BrNo = brNo.Text.Trim();
            // Both saves run after every field is assigned, so they store the edited values.
            model.SavePickupAddress();
            model.SavePickupAddress1();
            return true;
        }
    }
}
