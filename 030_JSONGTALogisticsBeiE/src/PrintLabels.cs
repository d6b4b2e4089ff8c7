using System.Collections;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.BeiE
{
    /// <summary>
    /// Asks the carrier system for the labels of the given orders (printOrderLabel, as GetPdfLabel does
    /// for one) and opens the file it answers with.
    /// </summary>
    public class PrintLabels : BaseWindow
    {
        private readonly string[] Ids;
        private readonly LogisticsCompany Company;

        public PrintLabels(string[] ids, LogisticsCompany company)
        {
            Ids = ids;
            Company = company;
            Title = "打印标签";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var build = new Button { Content = "生成", MinWidth = 80, Margin = new Thickness(20) };
            build.Click += Build_Click;
            Content = build;
        }

        private void Build_Click(object sender, RoutedEventArgs e)
        {
            if (!Common.CheckAccount(Company))
            {
                MessageBoxHelper.ShowMessage("请先输入客户验证码及验证码后再试！");
                return;
            }
            IsShowProgressBar = true;
            ThreadProxy.Execute<string>(GetLabelUrl, result =>
            {
                IsShowProgressBar = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                LogisticsClientHelper.OpenUri((string)result.Result);
                DialogResult = true;
            });
        }

        private string GetLabelUrl()
        {
            var account = Common.GetAccount(Company);
            var datas = new
            {
                Verify = new { LoginName = account[0], Password = account[1] },
                CorpBillidDatas = new ArrayList(Ids.Select(id => new { CorpBillid = id.Split(',')[0] }).ToArray()),
                PrintType = "1",
                NeedUrl = "label"
            };
            using (var client = new WebClient())
            {
                client.Headers.Add("Content-Type", "application/xml");
                var response = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(string.Format(Common.GetSubmitUri(Company), "printOrderLabel"), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(datas)))));
                if (response["statusCode"].Value<string>() == "success")
                    return response["url"].Value<string>();
                throw new System.Exception(response["message"].Value<string>());
            }
        }
    }
}
