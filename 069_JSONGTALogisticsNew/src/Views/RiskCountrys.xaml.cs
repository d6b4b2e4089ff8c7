/*
 * Dialog listing the countries at one risk level. The level selects the title and filters
 * LogisticsBLL's risk rates. Search text is matched against all known country codes, and the list
 * is narrowed to risk entries with a matching code.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.BLL;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class RiskCountrys : BaseWindow
    {
        List<LogisticsRiskRate> logisticsRisks;
        public RiskCountrys(RiskType riskType)
        {
            InitializeComponent();
            switch (riskType)
            {
                case RiskType.High:
                    this.Title = "高风险国家";
                    break;
                case RiskType.Middle:
                    this.Title = "中风险国家";
                    break;
                case RiskType.Low:
                    this.Title = "低风险国家";
                    break;
            }
            // The unfiltered list is kept so that clearing the search can restore it.
            this.itemsControl.ItemsSource = logisticsRisks = LogisticsBLL.CreateInstance().RiskRates.Where(s => s.Level == riskType).ToList();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            var value = this.txtSearch.Text;
            if (string.IsNullOrWhiteSpace(value))
            {
                this.itemsControl.ItemsSource = logisticsRisks;
            }
            else
            {
                var cs = CountryCodeBll.EnsureInstance().CountryCodes;
                var result = new List<Entity.CountryCode>();
                foreach (var item in cs)
                {
                    // The Chinese name is matched as typed, while the English name and code are
                    // matched ignoring case. For example, "cn" matches Code "CN".
                    if (item.CnName.Contains(value) || item.EnName.ToUpper().Contains(value.ToUpper()) || item.Code.ToUpper().Contains(value.ToUpper()))
                    {
                        result.Add(item);
                    }
                }
                // Keeps risk entries whose CountryCode equals the code of any matched country. The
                // result is a lazy query.
                this.itemsControl.ItemsSource = logisticsRisks.Where(s => result.Contains(c => c.Code == s.CountryCode));
            }
        }
    }
}
