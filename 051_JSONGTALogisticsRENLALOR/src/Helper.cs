using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Xml;

namespace JSON.GTA.Logistics.RENLALOR
{
    public static class Helper
    {
        public static LogisticsCompany Company { get; set; }
        #region Fields
        private static string CreatePostData(string method, string content = null)
        {
            using (var sw = new StringWriter())
            {
                var writer = XmlWriter.Create(sw);
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                writer.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                writer.WriteStartElement("SOAP-ENV", "Body", null);
                writer.WriteStartElement("ns1", "callService", null);
                var model = Helper.GetAccounts().FirstOrDefault(o => o.IsOpen);
                if (!string.IsNullOrWhiteSpace(content))
                {
                    CreateXmlElement(writer, "paramsJson", content);
                }
                CreateXmlElement(writer, "appToken", model.AccountPwd);
                CreateXmlElement(writer, "appKey", model.AccountName);
                CreateXmlElement(writer, "service", method);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                // this will _not_ close the document!
                writer.Flush();
                writer.Close();
                var result = sw.ToString();
                return result;
            }
        }

        private static void CreateXmlElement(System.Xml.XmlWriter writer, string name, string value)
        {
            writer.WriteElementString(name, value);
        }
        #endregion
        #region  Method

        /// <summary>
        /// Post请求
        /// </summary>
        /// <param name="method">调用方法名</param>
        /// <param name="content">参数(Json String)</param>
        /// <returns>返回数据</returns>
        public static string GetPostData(string method, string content = null)
        {
            using (var client = new WebClient())
            {
                var requestData = CreatePostData(method, content);
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                var resultStr = Encoding.UTF8.GetString(client.UploadData(GetSubUri(), Encoding.UTF8.GetBytes(requestData)));

                if (string.IsNullOrWhiteSpace(resultStr))
                    throw new Exception(string.Format("返回为空,请联系{0}", Helper.Company));
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(resultStr);
                return doc.InnerText;
            }
        }

        /// <summary>
        /// 获取账号密码
        /// </summary>
        /// <returns>第一个是账号，第二个是密码</returns>
        public static string[] GetCusPas()
        {
            return LogisticsClientHelper.Read(Company);
        }

        public static bool ValidationLogin(ViewModels _viewModel)
        {
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
                return true;
            return LoginWindow.ShowWindow(_viewModel);
        }

        public static bool IsAskSuccess(Newtonsoft.Json.Linq.JObject jo)
        {
            return jo.Value<string>("ask").CompareTo("Success") == 0;
        }

        public static string GetErrorMessage(Newtonsoft.Json.Linq.JObject jo)
        {
            try
            {
                var error = jo.Value<Newtonsoft.Json.Linq.JObject>("Error");
                var message = error.Value<string>("errMessage");
                var code = error.Value<string>("errCode");
                if(string.IsNullOrWhiteSpace(message) && string.IsNullOrWhiteSpace(code))
                    return string.Format("code:{0},message:{1}", jo.Value<string>("err_code"), jo.Value<string>("message"));

                return string.Format("code:{0},message:{1}", code, message);
            }
            catch (Exception)
            {
                return string.Format("code:{0},message:{1}", jo.Value<string>("err_code"), jo.Value<string>("message"));
            }
        }

        public static string GetSubUri()
        {
            if (LogisticsHelper.IsSandBox())
            {
                return "http://203.0.113.10:1001/hwc";
            }
            return "http://wms.example:8070/hwc-service";
        }

        public static ObservableCollection<QCType> GetAccounts()
        {
            var accounts = LogisticsClientHelper.Read(Company);
            List<QCType> qcAccount = new List<QCType>();
            if (accounts != null && accounts.Length >= 2)
            {
                if (string.IsNullOrWhiteSpace(accounts[0].ToString()) && string.IsNullOrWhiteSpace(accounts[1].ToString()))
                {
                    MessageBoxHelper.ShowMessage("客户编号与密码不能为空！");
                }
                else if (accounts.Length == 2)
                {
                    qcAccount.Add(new QCType(accounts[1], accounts[0], true));
                }
                else if (accounts.Length == 3)
                {
                    qcAccount.Add(new QCType(accounts[0], accounts[1], true));
                }
                else
                {
                    for (int i = 0; i < accounts.Length / 3; i++)
                    {
                        qcAccount.Add(new QCType(accounts[i * 3], accounts[i * 3 + 1], bool.Parse(accounts[i * 3 + 2])));
                    }
                }
            }
            //累加的账户再次进行过滤，有相同账户密码的只保留一个
            List<QCType> resultQCType = new List<QCType>();
            foreach (var item in qcAccount)
            {
                if (resultQCType == null || resultQCType.Count == 0)
                {
                    resultQCType.Add(item);
                }
                else if (resultQCType.FirstOrDefault(t => t.AccountName == item.AccountName && t.AccountPwd == item.AccountPwd) == null)
                {
                    resultQCType.Add(item);
                }
            }
            return new System.Collections.ObjectModel.ObservableCollection<QCType>(resultQCType);
        }
        /// <summary>
        /// 添加账户密码
        /// </summary>
        /// <param name="company"></param>
        /// <param name="isAdd">是否是增加这个账户密码，true是增加，false是修改，修改时这个账户密码已经存在了，需要先删除在进行添加</param>
        /// <param name="datas">要添加的账户密码，第一个参数是账户，第二个是密码，第三个是是否使用这个账户，true用这个账户，然后其他的账户是false，列表的第一个账户就是默认账户</param>
        public static void WriteAccounts(LogisticsCompany company, bool isAdd, params string[] datas)
        {
            var path = GetConfigPath(company);
            if (File.Exists(path))
            {
                List<string> resultList = new List<string>();
                foreach (var item in Helper.GetAccounts())
                {
                    if (datas != null && item.AccountName == datas[0])
                    {
                        resultList.Add(datas[0]);
                        resultList.Add(datas[1]);
                        resultList.Add("true");
                    }
                    else
                    {
                        resultList.Add(item.AccountName);
                        resultList.Add(item.AccountPwd);
                        resultList.Add("false");
                    }
                }
                if (isAdd)
                {
                    resultList.Add(datas[0]);
                    resultList.Add(datas[1]);
                    resultList.Add(datas[2]);
                }
                File.WriteAllLines(path, resultList);
            }
            else
            {
                File.WriteAllLines(path, datas);
            }
        }
        /// <summary>
        /// 删除账户密码
        /// </summary>
        /// <returns></returns>
        public static bool DeleteFile()
        {
            try
            {
                File.Delete(GetConfigPath(Company));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string GetConfigPath(LogisticsCompany company)
        {
            var config = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(config))
            {
                Directory.CreateDirectory(config);
            }
            var configPath = Path.Combine(config, company.ToString() + ".config");
            return configPath;
        }
    }
    #endregion
}
