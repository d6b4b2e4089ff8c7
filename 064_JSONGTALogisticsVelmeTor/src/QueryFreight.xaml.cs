/*
 * Shows a modal window for looking up freight quotes. The user picks a destination country and a
 * weight and gets back one price row for each shipping channel. The window binds to a private view
 * model. The Query button validates the input, runs the view model's Query on a background thread
 * through ThreadProxy, and shows the returned ChannelDetails rows or the error message in the
 * callback. Query POSTs an XML price request, built from the default account, country code and
 * weight, to Helper.getPriceUrl, then turns each Price node of the reply into a row. Channel ids
 * are translated to names through the static Channels list, so ShowDialogView must set it before
 * any query runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Xml;
using JSON.GTA.Utilities;
using BaseWindow = JSON.GTA.ControlLibrary.BaseWindow;

namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// QueryFreight.xaml 的交互逻辑
    /// </summary>
    public partial class QueryFreight : BaseWindow
    {
        private readonly QueryFreightViewModel _viewModel;
        private LogisticsCompany _company;
        /// <summary>
        /// 增加一个Hack方法
        /// </summary>
        public static IList<FenrozaChannel> Channels;

        public QueryFreight(LogisticsCompany company)
        {
            _company = company;
            this.InitializeComponent();
            // The view model is both the binding source for the country and weight fields and the
            // target of the background query.
            this.DataContext = this._viewModel = new QueryFreightViewModel(company);
        }

        private void Query_Click(object sender, RoutedEventArgs e)
        {
            // Error combines the Country and Weight validation messages; an empty result means
            // both are valid.
            var errorMessage = this._viewModel.Error;
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                // Compares the weight box's raw text with the bound value's text form. Typed text
                // that does not match the value exactly, such as "1.50" against 1.5 or input the
                // binding rejected, shows the message instead of querying.
                if (this.weight.Text != this._viewModel.Weight.ToString())
                {
                    ControlLibrary.MessageBoxHelper.ShowMessage("重量必须为整数");
                }
                else
                {
                    this.IsShowProgressBar = true;

                    // Query runs off the UI thread. QueryCallback receives either its
                    // ChannelDetails[] or the exception it threw.
                    ThreadProxy.Execute<ChannelDetails[]>(this._viewModel.Query, this.QueryCallback, null);
                }
            }
            else
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(errorMessage);
            }
        }

        private void QueryCallback(ThreadProxyCallbackResult callbackResult)
        {
            // The progress bar is hidden on both success and failure.
            this.IsShowProgressBar = false;
            if (callbackResult.HasError)
            {
                ControlLibrary.MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                // Clears the previous rows on error, so stale quotes are not shown beside the
                // message.
                this.listView.ItemsSource = null;
            }
            else
            {
                // A null result leaves the current rows unchanged. Query itself never returns
                // null, because an empty reply throws.
                if (callbackResult.Result != null)
                {
                    this.listView.ItemsSource = callbackResult.Result as ChannelDetails[];
                }
            }
        }

        /// <summary>
        /// When called from another thread, this calls itself again on the UI dispatcher.
        /// Dispatcher.Invoke waits, so the caller stays blocked until the modal window closes.
        /// </summary>
        internal static void ShowDialogView(Window owner, ObservableCollection<FenrozaChannel> channels, LogisticsCompany company)
        {
            if (GTA.ApplicationExt.IsUIThread(Application.Current))
            {
                // The static list must be set before any query, because CreateChannelDetail looks
                // up channel names in it. Being static, it is shared with every QueryFreight
                // window.
                Channels = channels;
                var win = new QueryFreight(company);
                if (owner != null)
                {
                    win.Owner = owner;
                }
                win.ShowDialog();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action<Window, ObservableCollection<FenrozaChannel>, LogisticsCompany>(QueryFreight.ShowDialogView),
                    new object[] { owner, channels, company });
            }
        }

        /// <summary>
        /// Holds the query input, validates it through IDataErrorInfo, and performs the HTTP price
        /// query.
        /// </summary>
        private class QueryFreightViewModel : INotifyPropertyChanged, IDataErrorInfo
        {
            [NonSerialized]
            PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// The window opens with the collection's "RU" country and a weight of 1, so both
            /// validation rules pass before the user changes anything.
            /// </summary>
            Country2 _country = Country2Collection.Current["RU"];
            double _weight = 1;
            private string _queryCondition;

            /// <summary>
            /// Explicit accessors route subscriptions to the NonSerialized backing field.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            public Country2 Country
            {
                get { return this._country; }
                // Both notifications are raised because CountryCode is derived from Country.
                set
                {
                    if (this._country != value)
                    {
                        this._country = value;
                        OnPropertyChanged("Country");
                        OnPropertyChanged("CountryCode");
                    }
                }
            }

            public string CountryCode
            {
                // With no country selected, this gives an empty string, which makes BuildPriceData
                // leave out the country element.
                get { return this.Country == null ? string.Empty : this.Country.Code; }
                set
                {
                    if (this.CountryCode != value)
                    {
                        if (this.Country != null)
                        {
                            this.CountryCode = this.Country.Code;
                        }
                        else
                        {
                            this.CountryCode = null;
                        }

                        OnPropertyChanged("CountryCode");
                    }
                }
            }
            public double Weight
            {
                get { return _weight; }
                set
                {
                    if (this._weight != value)
                    {
                        this._weight = value;
                        OnPropertyChanged("Weight");
                    }
                }
            }
            public LogisticsCompany Company { get; private set; }

            public QueryFreightViewModel(LogisticsCompany company)
            {
                this.Company = company;
            }

            #region IDataErrorInfo 成员

            /// <summary>
            /// Joins the non-empty messages with newlines. With no country and a weight of 0 it
            /// returns two lines; with valid input it returns an empty string.
            /// </summary>
            public string Error
            {
                get
                {
                    string[] propertyNames = new string[]
					{
						this["Country"],
						this["Weight"]
					};
                    return string.Join(Environment.NewLine, propertyNames.Where(i => !string.IsNullOrWhiteSpace(i)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Country":
                            return this.Country == null ? "请选择国家" : string.Empty;
                        case "Weight":
                            // Only values above zero pass. Both 0 and negative weights return the
                            // message.
                            return this.Weight <= 0 ? ("重量必须大于零") : (string.Empty);
                    }
                    return string.Empty;
                }
            }

            #endregion

            /// <summary>
            /// Runs on the ThreadProxy worker. It checks Error again and turns any failure into an
            /// Exception that carries only the message, which QueryCallback shows.
            /// </summary>
            internal ChannelDetails[] Query()
            {
                var error = this.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    // The weight is printed with up to three decimals: 2 gives "2" and 1.25 gives
                    // "1.25".
                    this.QueryCondition = string.Format("<B>当前查询：</B>国家={0} 重量={1:0.###}KG", this.Country.NameCN, this.Weight);
                    try
                    {
                        using (WebClient wc = new WebClient())
                        {
                            string rdata = null;
                            var postData = BuildPriceData();
                            //设置http请求头
                            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                            //将相应的信息post到wc
                            rdata = Encoding.UTF8.GetString(wc.UploadData(Helper.getPriceUrl(Company), "POST", Encoding.UTF8.GetBytes(string.Format("xml={0}", System.Web.HttpUtility.UrlEncode(postData)))));


                            if (!string.IsNullOrWhiteSpace(rdata))
                            {
                                // The reply is cleaned before parsing. "<br>" tags and raw "&"
                                // characters would otherwise make LoadXml throw. Every "&" is
                                // escaped, so a reply that already contains entities such as
                                // "&lt;" becomes double-escaped.
                                rdata = rdata.Replace("<br>", "");
                                rdata = rdata.Replace("&", "&amp;");
                                XmlDocument xd = new XmlDocument();
                                xd.XmlResolver = null;
                                xd.LoadXml(rdata);
                                // Ack is matched by substring. An Ack containing neither "true"
                                // nor "false" gets the generic error message.
                                if (xd.GetElementInnerText("Ack").Contains("true"))
                                {
                                    // GetElementsByTagName searches the whole reply, so Price
                                    // elements are found at any depth.
                                    XmlNodeList xnList = xd.GetElementsByTagName("Price");

                                    if (xnList != null && xnList.Count > 0)
                                    {
                                        var details = new List<ChannelDetails>();
                                        foreach (XmlNode xn in xnList)
                                        {
                                            // Rows keep the order of the Price elements. One
                                            // malformed entry throws and fails the whole query.
                                            details.Add(CreateChannelDetail(xn));
                                        }
                                        return details.ToArray();
                                    }
                                    else
                                    {
                                        throw new Exception("没有查到相关的报价！");
                                    }
                                }
                                else if (xd.GetElementInnerText("Ack").Contains("false"))
                                {
                                    throw new Exception(xd.GetElementInnerText("Error"));
                                }
                                else
                                {
                                    throw new Exception("报价查询出现未知错误！");
                                }
                            }
                            else
                            {
                                throw new Exception("报价查询出现未知错误！");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message);
                    }
                }
                else
                {
                    throw new Exception(error);
                }
            }

            /// <summary>
            /// First throws when no entry in Channels has the reply's channelid. A missing child
            /// element makes SelectSingleNode return null, and reading InnerText then throws.
            /// Either way only the message is passed on.
            /// </summary>
            private ChannelDetails CreateChannelDetail(XmlNode xn)
            {
                try
                {
                    return new ChannelDetails()
                    {
                        Channel = QueryFreight.Channels.First(t => t.Id == xn.SelectSingleNode("channelid").InnerText).Name,
                        Formula = xn.SelectSingleNode("formula").InnerText,
                        Rebate = xn.SelectSingleNode("rebate").InnerText,
                        Amt = xn.SelectSingleNode("amt").InnerText,
                        CcyCode = xn.SelectSingleNode("ccycode").InnerText,
                        SendTime = xn.SelectSingleNode("sendtime").InnerText,
                        Note = xn.SelectSingleNode("note").InnerText
                    };
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }

            /// <summary>
            /// Builds a GePriceServiceRequest with the default account's credentials, country code
            /// and weight. If no account is marked IsDefault, authtoken and clientid are simply
            /// left out and the request is still sent.
            /// </summary>
            private string BuildPriceData()
            {
                using (StringWriter sw = new StringWriter())
                {
                    XmlWriter writer = XmlWriter.Create(sw);
                    writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                    writer.WriteStartElement("GePriceServiceRequest");

                    var client = Helper.GetAccountLDO(this.Company).FirstOrDefault(s => s.IsDefault);
                    if (client != null)
                    {
                        WriteElement(writer, "authtoken", client.AccountPassword);
                        WriteElement(writer, "clientid", client.AccountId);
                    }





                    WriteElement(writer, "country", CountryCode);
                    // Weight is formatted with plain ToString, so 1 is sent as "1" and 2.5 as
                    // "2.5".
                    WriteElement(writer, "rweight", Weight.ToString());
                    writer.WriteEndElement();
                    writer.Flush();
                    // Close flushes the writer into sw, so the returned string holds the complete
                    // request.
                    writer.Close();
                    return sw.ToString();
                }
            }

            private void WriteElement(XmlWriter writer, string name, string value)
            {
                // Blank values produce no element, as in FenrozaLogistics.WriteElement.
                if (!string.IsNullOrWhiteSpace(value)) writer.WriteElementString(name, value);
            }

            /// <summary>
            /// 页面输出的当前查询条件
            /// </summary>
            public string QueryCondition
            {
                get { return this._queryCondition; }
                // Set only by Query just before the request is sent, so the text shown describes
                // the latest attempt even if that attempt fails.
                private set
                {
                    if (this._queryCondition != value)
                    {
                        this._queryCondition = value;
                        this.OnPropertyChanged("QueryCondition");
                    }
                }
            }
        }
    }
}
