/*
 * Edits a list of product supply sources. The bound ItemsSource is copied into a private
 * observable collection that itemsControl displays. Every add or remove writes a fresh array back
 * to ItemsSource, and that write rebuilds the private copy. Delete and New are blocked by
 * IsReadOnly. The status refresh asks the collection API about 1688 links on the calling thread. A
 * GtaWebClient is created with a handler that logs in and stores cookies when one of its requests
 * is skipped.
 */
namespace JSON.GTA.Shopee.CustomControls
{
    using Commands;
    using JSON.GTA.CaptureData;
    using JSON.GTA.ControlLibrary;
    using Entity;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ProductSource : UserControl
    {private readonly GtaWebClient _webClient;
       private ObservableCollection<ShopeeProductSource> _items;public ProductSource()
       {
           InitializeComponent();
           // This must run after InitializeComponent because it assigns itemsControl. Starting
           // from null gives an empty collection, so Add and Remove work before any ItemsSource is
           // bound.
           this.ReInitItemsSource(null);
           this._webClient = new GtaWebClient();
           this._webClient.Skipped += this._webClient_Skipped;
       }private void _webClient_Skipped(object sender, RequsetSkippedEventArgs e)
       {
           // The cast to Object makes this a reference comparison, so only skips raised by this
           // control's own client are handled.
           if ((Object)this._webClient == sender)
           {
               var cookie = string.Empty;
               try
               {
                   // Any exception from the login helper is swallowed and leaves cookie empty,
                   // which leads to the exception below.
                   cookie = WebLoginHelper.Login(e.SkippedUri.OriginalString);
               }
               catch (Exception)
               {
               }
               if (!string.IsNullOrEmpty(cookie))
               {
                   // Cookies are stored against the event's SourceValue, and IsHandle marks the
                   // skip as handled.
                   this._webClient.SetCookies(e.SourceValue, cookie);
                   e.IsHandle = true;
               }
               else
               {
                   // An empty cookie, from a failed or an empty login, throws out of the Skipped
                   // handler into the client that raised it.
                   throw new Exception("登录异常！");
               }
           }
       }public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(Boolean), typeof(ProductSource), new PropertyMetadata(false));public bool IsReadOnly
       {
           get { return (Boolean)GetValue(IsReadOnlyProperty); }
           set { SetValue(IsReadOnlyProperty, value); }
       }public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable<ShopeeProductSource>), typeof(ProductSource), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, _onItemsSourceChanged));public IEnumerable<ShopeeProductSource> ItemsSource
       {
           get { return (IEnumerable<ShopeeProductSource>)GetValue(ItemsSourceProperty); }
           set { SetValue(ItemsSourceProperty, value); }
       }private static void _onItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
       {
           ((ProductSource)d).OnItemsSourceChanged(e.NewValue as IEnumerable<ShopeeProductSource>, e.OldValue as IEnumerable<ShopeeProductSource>);
       }protected virtual void OnItemsSourceChanged(IEnumerable<ShopeeProductSource> newValue, IEnumerable<ShopeeProductSource> oldValue)
       {
           this.ReInitItemsSource(newValue);
       }private void ReInitItemsSource(IEnumerable<ShopeeProductSource> items)
       {
           // The old collection is unhooked first so an abandoned copy can no longer write back to
           // ItemsSource.
           if (this._items != null)
           {
               this._items.CollectionChanged -= this._items_CollectionChanged;
           }
           if (items != null)
           {
               // The incoming sequence is copied. Edits change the control's own collection and
               // reach the caller only through the array written back to ItemsSource.
               this.itemsControl.ItemsSource = this._items = new ObservableCollection<ShopeeProductSource>(items);
           }
           else
           {
               this.itemsControl.ItemsSource = this._items = new ObservableCollection<ShopeeProductSource>();
           }
           this._items.CollectionChanged += this._items_CollectionChanged;
       }private void _items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
       {
           // SetCurrentValue changes the value without removing a binding, and the two-way default
           // sends the array to the bound source. The new value also fires _onItemsSourceChanged,
           // so each add or remove ends with _items replaced by a fresh copy of this array and
           // itemsControl rebound.
           this.SetCurrentValue(ItemsSourceProperty, _items.ToArray());
       }private void Delete_Click(object sender, RoutedEventArgs e)
       {
           if (!IsReadOnly)
           {
               var tag = (ShopeeProductSource)((FrameworkElement)sender).Tag;
               // && binds tighter than ||. An entry whose Title, Uri and Remark are all empty is
               // removed without asking; any other entry needs confirmation first.
               if (string.IsNullOrEmpty(tag.Title) && string.IsNullOrEmpty(tag.Uri) && string.IsNullOrEmpty(tag.Remark) || MessageBoxHelper.Confirm("确定删除该项"))
               {
                   _items.Remove(tag);
               }
           }
           else
           {
               MessageBoxHelper.ShowMessage("");
           }
       }private void NewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
       {
           // Each new entry gets a fresh Guid Id, and adding it goes through the CollectionChanged
           // write-back to ItemsSource.
           _items.Add(new ShopeeProductSource() { Id = Guid.NewGuid() });
       }private void NewCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
       {
           e.CanExecute = IsReadOnly != true;
       }private void OpenLink_Click(object sender, RoutedEventArgs e)
       {
           var btn = sender as Button;
           var uri = string.Empty;
           // A null Tag does nothing and an empty string is skipped below; any other text is
           // passed to OpenUrl.
           if (btn.Tag == null)
           {
               return;
           }
           uri = btn.Tag.ToString();
           if (uri != "")
           {
               JSON.GTA.Utilities.WebUtility.OpenUrl(uri);
           }
       }private void RefreshStaus_Click(object sender, RoutedEventArgs e)
       {
           // The row's entry comes from the clicked element's Tag. IsReadOnly is not checked on
           // this path.
           var tag = (ShopeeProductSource)((FrameworkElement)sender).Tag;
           this.GetSupplyProductStatus(tag);
       }static string regex = "^(http:|https:).+.1688.com/.*$";
       private void GetSupplyProductStatus(ShopeeProductSource item)
       {
           if (!string.IsNullOrEmpty(item.Uri) && System.Text.RegularExpressions.Regex.IsMatch(item.Uri, regex))
           {
               try
               {
                   // The query runs on the calling thread. The returned state maps published,
                   // modified and new to their display names, and any other value shows as
                   // delisted.
                   var state = CollectAPI.CreateInstance().QueryAliBabaProState(item.Uri);
                   if (state == "published")
                   {
                       item.StateName = "销售中";
                   }
                   else if (state == "modified")
                   {
                       item.StateName = "修改";
                   }
                   else if (state == "new")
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
                   // A failure whose message contains the delisted text is still shown as
                   // delisted; every other failure shows the query-failed name.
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
               // An empty or non-matching address only shows a message and leaves StateName
               // unchanged.
               MessageBoxHelper.ShowMessage("仅支持1688产品货源状态刷新");
           }
       }
   }
}
