/*
 * A WPF user control that edits a product's list of supply sources. It copies the bound
 * ItemsSource into a private ObservableCollection shown by itemsControl, and each change to that
 * copy writes a new array back to ItemsSource, which binds two-way by default. New and delete act
 * on the copy and are blocked while IsReadOnly is true. A refresh action queries a source URI's
 * state through CollectAPI and sets its StateName. A GtaWebClient is created whose Skipped event
 * is answered by fetching a login cookie.
 */
using JSON.GTA.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.TikTok.Controls
{
    public partial class ProductSource : UserControl
    {
        /// <summary>
        /// Defaults to false. It gates both deletion and the New command.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ProductSource), new PropertyMetadata(false));

        /// <summary>
        /// BindsTwoWayByDefault lets the arrays written back from _items reach the bound source
        /// without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable<ShopProductSource>), typeof(ProductSource), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, _onItemsSourceChanged));

        private readonly GtaWebClient _webClient;
        /// <summary>
        /// The working copy the user edits. The constructor sets it, so it is never null
        /// afterwards.
        /// </summary>
        private ObservableCollection<ShopProductSource> _items;

        public ProductSource()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates itemsControl, so an empty list is
            // wired up even if ItemsSource is never set.
            ReInitItemsSource(null);
            _webClient = new GtaWebClient();
            _webClient.Skipped += _webClient_Skipped;
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }
        public IEnumerable<ShopProductSource> ItemsSource
        {
            get { return (IEnumerable<ShopProductSource>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        static void _onItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSource).OnItemsSourceChanged(e.NewValue as IEnumerable<ShopProductSource>, e.OldValue as IEnumerable<ShopProductSource>);

        }

        /// <summary>
        /// oldValue is ignored here; an override can use it.
        /// </summary>
        protected virtual void OnItemsSourceChanged(IEnumerable<ShopProductSource> newValue, IEnumerable<ShopProductSource> oldValue)
        {
            ReInitItemsSource(newValue);
        }

        /// <summary>
        /// The old collection is unhooked first, so it stops writing back once it has been
        /// replaced. Copying the items means adds and removes never touch the caller's sequence.
        /// </summary>
        private void ReInitItemsSource(IEnumerable<ShopProductSource> items)
        {
            if (_items != null)
            {
                _items.CollectionChanged -= _items_CollectionChanged;
            }
            if (items != null)
            {
                this.itemsControl.ItemsSource = _items = new ObservableCollection<ShopProductSource>(items);
            }
            else
            {
                this.itemsControl.ItemsSource = _items = new ObservableCollection<ShopProductSource>();

            }
            _items.CollectionChanged += _items_CollectionChanged;
        }

        private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The new array is a new reference, so it runs _onItemsSourceChanged, which rebuilds
            // _items from that array. The old collection was unhooked first, so this does not
            // repeat.
            this.SetCurrentValue(ItemsSourceProperty, _items.ToArray());
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (IsReadOnly == false)
            {

                var item = (ShopProductSource)((FrameworkElement)sender).Tag;
                // && binds tighter than ||, so an entry with empty Title, Uri and Remark is
                // removed without asking; any other entry needs confirmation.
                if (string.IsNullOrEmpty(item.Title) && string.IsNullOrEmpty(item.Uri) && string.IsNullOrEmpty(item.Remark) || JSON.GTA.ControlLibrary.MessageBoxHelper.Confirm("确定删除该项？"))
                {
                    _items.Remove(item);
                }
            }
            else
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("只有线上产品才能修改来源");

            }

        }

        private void NewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Each new entry gets a fresh Guid. NewCanExecute disables the command while
            // IsReadOnly is true.
            _items.Add(new ShopProductSource()
            {
                Id = Guid.NewGuid()
            });
        }

        private void NewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (IsReadOnly == false);
        }


        /// <summary>
        /// The button's Tag holds the URL; a null or empty value does nothing.
        /// </summary>
        private void OpenLink_Click(object sender, RoutedEventArgs e)
        {

            var item = sender as Button;
            string url = string.Empty;
            if (item.Tag == null)
            {
                return;
            }
            else
            {
                url = item.Tag.ToString();
                if (url != "")
                {
                    JSON.GTA.Utilities.WebUtility.OpenUrl(url);
                }
            }
        }

        /// <summary>
        /// GetSupplyProductStatus queries only URIs that match this pattern.
        /// </summary>
        private static string regex = @"^(http:|https:).+.1688.com/.*$";
        /// <summary>
        /// 刷新货源状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshStaus_Click(object sender, RoutedEventArgs e)
        {
            var item = (ShopProductSource)((FrameworkElement)sender).Tag;
            GetSupplyProductStatus(item);
        }

        /// <summary>
        /// 刷新1688的状态
        /// </summary>
        /// <param name="item"></param>
        private void GetSupplyProductStatus(ShopProductSource item)
        {
            if (!string.IsNullOrEmpty(item.Uri) && Regex.IsMatch(item.Uri, regex))
            {
                try
                {
                    string resultItem = CollectAPI.CreateInstance().QueryAliBabaProState(item.Uri);
                    // The three known results each get their own StateName. Any other result gets
                    // the same name as an exception whose message contains that text.
                    if (resultItem == "published")
                    {
                        item.StateName = "销售中";
                    }
                    else if (resultItem == "modified")
                    {
                        item.StateName = "修改";
                    }
                    else if (resultItem == "new")
                    {
                        item.StateName = "新发";
                    }
                    else
                    {
                        item.StateName = "下架";
                    }
                }
                catch (Exception ex)
                {
                    // No exception escapes; any message without that text sets the query-failed
                    // name.
                    if (ex.Message.Contains("下架"))
                    {
                        item.StateName = "下架";
                    }
                    else
                    {
                        item.StateName = "查询失败";
                    }
                }
                
            }
            else
            {
                JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("仅支持1688产品货源状态刷新");
            }
        }

        /// <summary>
        /// Reacts only to events from this control's own client. A login exception is swallowed, so
        /// it counts as an empty cookie. With a cookie, it sets cookies for e.SourceValue and marks
        /// the event handled. Without one, it throws back to whatever raised Skipped.
        /// </summary>
        private void _webClient_Skipped(object sender, RequsetSkippedEventArgs e)
        {
            if (_webClient == sender)
            {
                string cookie = string.Empty;
                try
                {
                    cookie = WebLoginHelper.Login(e.SkippedUri.OriginalString);
                }
                catch (Exception)
                {
                }

                if (string.IsNullOrEmpty(cookie) == false)
                {
                    _webClient.SetCookies(e.SourceValue, cookie);
                    e.IsHandle = true;
                }
                else
                {
                    throw new Exception("登录异常！");
                }
            }

        }

    }
}
