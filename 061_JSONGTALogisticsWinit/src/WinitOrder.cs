/*
 * Wraps a source logistics order as an editable, change-notifying shipping request for a UI to
 * bind to. The constructor stores the source and shop type, then calls Reset, which copies the
 * receiver's address, phones, remark, tracking number, country and products into the bindable
 * properties. Every setter raises PropertyChanged only when the new value differs from the stored
 * one. Validation through IDataErrorInfo covers only the recipient name and the logistics channel,
 * and Error merges those two messages.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Ebay.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Logistics.Winit
{
  public class WinitOrder : INotifyPropertyChanged, IDataErrorInfo
  {
    #region INotifyPropertyChanged Members

    /// <summary>
    /// The attribute keeps the handler delegate, and with it the subscribers, out of field-based
    /// serialization of this object.
    /// </summary>
    [NonSerialized]
    private PropertyChangedEventHandler _propertyChanged;
    /// <summary>
    /// Reset reads this to decide whether SellerId is filled, and passes it to each OrderProduct it
    /// builds.
    /// </summary>
    public ShopType _shopType;
    /// <summary>
    /// Explicit accessors store subscriptions in the private delegate, so OnPropertyChanged can
    /// invoke it directly.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        this._propertyChanged += value;
      }
      remove
      {
        this._propertyChanged -= value;
      }
    }

    /// <summary>
    /// Does nothing when there are no subscribers. The name passed must match the property name
    /// exactly, or bound controls will not refresh.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (this._propertyChanged != null)
        this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion INotifyPropertyChanged Members

    #region Property

    /// <summary>
    /// 源头订单
    /// </summary>
    public LogisticsOrder2 Source { get; private set; }

    public WinitOrder(LogisticsOrder2 data, ShopType shopType)
    {
      // Checked before anything else because Reset dereferences Source straight away.
      if (data == null) throw new ArgumentNullException("data");

      this.Source = data;
      this._shopType = shopType;
      // Must run after Source and _shopType are assigned, since Reset reads both.
      this.Reset();
    }

    /// <summary>
    /// Overwrites every property that comes from Source, which discards the user's edits to them.
    /// VAT, Company, Email, DoorNo, Channel, BatteryType, Recipient_phone and LogisticsSupplierName
    /// are not set here, so they keep their current values. SellerId also keeps its value for shop
    /// types other than eBay.
    /// </summary>
    public void Reset()
    {
      this.RefNo = this.Source.Number;
      this.Recipient_province = this.Source.Receiver.Province;//收件人州|省|县
      // Falls back to the city when the province is blank. For example, province "" and city
      // "Berlin" leave both Recipient_province and Recipient_city as "Berlin".
      if (String.IsNullOrWhiteSpace(this.Recipient_province))
        this.Recipient_province = this.Source.Receiver.City;

      this.ShippName = this.Source.Receiver.Name;
      this.Recipient_city = this.Source.Receiver.City;
      this.Recipient_address1 = this.Source.Receiver.Street1;
      this.Recipient_address2 = this.Source.Receiver.Street2;

      this.Recipient_postcode = this.Source.Receiver.Postcode;//邮编
      // Joins only the non-blank numbers with "|". Tel "123" with Mobile "456" gives "123|456",
      // Tel "123" with a blank mobile gives "123", and two blanks give an empty string.
      this.Tel = String.Join("|", new string[] { this.Source.Receiver.Tel, this.Source.Receiver.Mobile }.Where(t => !String.IsNullOrWhiteSpace(t)));
      this.Remark = this.Source.Remark;
      // Reading TrackingNumber requires OldLogistics on the source to be non-null.
      this.TrackNo = this.Source.OldLogistics.TrackingNumber;
      this.Country = this.Source.Receiver.Country;

      //产品信息
      List<OrderProduct> products = new List<OrderProduct>();
      // Wraps each source product in source order, passing the shop type to each wrapper.
      foreach (var p in this.Source.Products)
      {
        products.Add(new OrderProduct(p, this._shopType));
      }
      // A new collection replaces the old one rather than being refilled, so the setter raises
      // OrderProducts and bound lists switch to the new instance.
      this.OrderProducts = new ObservableCollection<OrderProduct>(products);

      //使用ebay Seller Paypal账户
      this.BuyerId = this.Source.Receiver.Fax;
      // Only eBay shops fill SellerId. It takes the Payee of the first PayPal detail, so the
      // source must cast to EbayPackage and carry at least one PayPal detail entry.
      if (this._shopType == ShopType.Ebay)
        this.SellerId = (this.Source.Source as EbayPackage).OwnerInvoice.PayPalDetails[0].Payee;
    }

    private string buyerId;
    /// <summary>
    /// （必填）Buyer ID
    /// </summary>
    public string BuyerId
    {
      get { return this.buyerId; }
      set
      {
        // String inequality compares contents, so assigning the same text again raises no event.
        // The other string properties follow the same pattern.
        if (this.buyerId != value)
        {
          this.buyerId = value;
          this.OnPropertyChanged("BuyerId");
        }
      }
    }

    private string sellerId;
    /// <summary>
    /// Seller ID
    /// </summary>
    public string SellerId
    {
      get { return this.sellerId; }
      set
      {
        if (this.sellerId != value)
        {
          this.sellerId = value;
          this.OnPropertyChanged("SellerId");
        }
      }
    }

    private string _trackNo;
    /// <summary>
    /// 物流号
    /// </summary>
    public string TrackNo
    {
      get { return this._trackNo; }
      set
      {
        if (this._trackNo != value)
        {
          this._trackNo = value;
          this.OnPropertyChanged("TrackNo");
        }
      }
    }

    private ObservableCollection<OrderProduct> _orderProducts;
    /// <summary>
    /// （最大支持30个）
    /// </summary>
    public ObservableCollection<OrderProduct> OrderProducts
    {
      get { return this._orderProducts; }
      set
      {
        // This comparison is by reference, so a different collection with the same items still
        // counts as a change and raises the event.
        if (this._orderProducts != value)
        {
          this._orderProducts = value;
          this.OnPropertyChanged("OrderProducts");
        }
      }
    }

    /// <summary>
    /// （必填）
    /// </summary>
    private string _refNo;
    public string RefNo
    {
      get { return this._refNo; }
      set
      {
        if (this._refNo != value)
        {
          this._refNo = value;
          this.OnPropertyChanged("RefNo");
        }
      }
    }

    /// <summary>
    /// 增值税
    /// </summary>
    private string _vAT;
    public string VAT
    {
      get { return this._vAT; }
      set
      {
        if (this._vAT != value)
        {
          this._vAT = value;
          this.OnPropertyChanged("VAT");
        }
      }
    }

    /// <summary>
    /// 物流方
    /// </summary>
    private string _logisticsSupplierName;
    public string LogisticsSupplierName
    {
      get { return this._logisticsSupplierName; }
      set
      {
        if (this._logisticsSupplierName != value)
        {
          this._logisticsSupplierName = value;
          this.OnPropertyChanged("LogisticsSupplierName");
        }
      }
    }

    /// <summary>
    /// Static, so every order shares this one list and its items. Changing the list changes the
    /// choices offered for all orders.
    /// </summary>
    public static List<MyTypes> BatteryTypes = new List<MyTypes>(new MyTypes[] {
      new MyTypes{
        Name="卖家自提",
        Value="PL",
      },new MyTypes{
        Name="第三方物流公司自提",
        Value="CY",
      },
    });

    /// <summary>
    /// 物流渠道
    /// </summary>
    private MyTypes otype;
    /// <summary>
    /// The indexer reports a null Channel as an error, so it must be set before the order passes
    /// validation.
    /// </summary>
    public MyTypes Channel
    {
      get { return this.otype; }
      set
      {
        if (this.otype != value)
        {
          this.otype = value;
          this.OnPropertyChanged("Channel");
        }
      }
    }

    /// <summary>
    /// 收件国家
    /// </summary>
    private Country2 _country;
    /// <summary>
    /// Reset takes this value straight from the receiver, so Country may be null if the source has
    /// none.
    /// </summary>
    public Country2 Country
    {
      get { return this._country; }
      set
      {
        if (this._country != value)
        {
          this._country = value;
          this.OnPropertyChanged("Country");
        }
      }
    }

    private string recipient_province;
    /// <summary>
    /// （必填且不能为空）收件人州|省|县
    /// </summary>
    public string Recipient_province
    {
      get { return this.recipient_province; }
      set
      {
        if (this.recipient_province != value)
        {
          this.recipient_province = value;
          this.OnPropertyChanged("Recipient_province");
        }
      }
    }

    private string recipient_city;
    /// <summary>
    /// （必填）收件人城市
    /// </summary>
    public string Recipient_city
    {
      get { return this.recipient_city; }
      set
      {
        if (this.recipient_city != value)
        {
          this.recipient_city = value;
          this.OnPropertyChanged("Recipient_city");
        }
      }
    }

    private string _company;
    /// <summary>
    /// （可选）公司
    /// </summary>
    public string Company
    {
      get { return this._company; }
      set
      {
        if (this._company != value)
        {
          this._company = value;
          this.OnPropertyChanged("Company");
        }
      }
    }

    private String _shippName;
    /// <summary>
    /// （必填）收件人名字
    /// </summary>
    public String ShippName
    {
      get { return this._shippName; }
      set
      {
        if (this._shippName != value)
        {
          this._shippName = value;
          this.OnPropertyChanged("ShippName");
        }
      }
    }

    private String _email;
    /// <summary>
    /// 邮 箱
    /// </summary>
    public String Email
    {
      get { return this._email; }
      set
      {
        if (this._email != value)
        {
          this._email = value;
          this.OnPropertyChanged("Email");
        }
      }
    }

    private String recipient_address1;
    /// <summary>
    /// （必填）街道1
    /// Specify the shipping street address.
    /// </summary>
    public String Recipient_address1
    {
      get { return this.recipient_address1; }
      set
      {
        if (this.recipient_address1 != value)
        {
          this.recipient_address1 = value;
          this.OnPropertyChanged("Recipient_address1");
        }
      }
    }

    private String recipient_address2;
    /// <summary>
    /// （可选）街道2
    /// Second street address line.
    /// </summary>
    public String Recipient_address2
    {
      get { return this.recipient_address2; }
      set
      {
        if (this.recipient_address2 != value)
        {
          this.recipient_address2 = value;
          this.OnPropertyChanged("Recipient_address2");
        }
      }
    }

    private String _doorNo;
    /// <summary>
    /// （可选）门牌号
    /// </summary>
    public String DoorNo
    {
      get { return this._doorNo; }
      set
      {
        if (this._doorNo != value)
        {
          this._doorNo = value;
          this.OnPropertyChanged("DoorNo");
        }
      }
    }

    private string recipient_postcode;
    /// <summary>
    /// （必填）Specify the shipping Post Code.
    /// </summary>
    public string Recipient_postcode
    {
      get { return this.recipient_postcode; }
      set
      {
        if (this.recipient_postcode != value)
        {
          this.recipient_postcode = value;
          this.OnPropertyChanged("Recipient_postcode");
        }
      }
    }

    private string tel;
    /// <summary>
    /// （必填）
    /// Shipping Tel.
    /// </summary>
    public string Tel
    {
      get { return this.tel; }
      set
      {
        if (this.tel != value)
        {
          this.tel = value;
          this.OnPropertyChanged("Tel");
        }
      }
    }

    private string recipient_phone;
    /// <summary>
    /// （可选）手机
    /// </summary>
    public string Recipient_phone
    {
      get { return this.recipient_phone; }
      set
      {
        if (this.recipient_phone != value)
        {
          this.recipient_phone = value;
          this.OnPropertyChanged("Recipient_phone");
        }
      }
    }

    private string _remark;
    /// <summary>
    /// 备注
    /// </summary>
    public string Remark
    {
      get { return this._remark; }
      set
      {
        if (this._remark != value)
        {
          this._remark = value;
          this.OnPropertyChanged("Remark");
        }
      }
    }

    private MyTypes _batteryType;
    /// <summary>
    /// 收件方式
    /// </summary>
    public MyTypes BatteryType
    {
      get { return this._batteryType; }
      set
      {
        if (this._batteryType != value)
        {
          this._batteryType = value;
          this.OnPropertyChanged("BatteryType");
        }
      }
    }
    #endregion Property

    #region 界面信息

    /// <summary>
    /// 错误信息
    /// </summary>
    private string _errorMessage;
    public string ErrorMessage
    {
      get { return this._errorMessage; }
      set
      {
        if (this._errorMessage != value)
        {
          this._errorMessage = value;
          // HasErrorMessage has no setter of its own, so it is announced here whenever
          // ErrorMessage changes, which keeps any indicator bound to it current.
          this.OnPropertyChanged("ErrorMessage");
          this.OnPropertyChanged("HasErrorMessage");
        }
      }
    }

    /// <summary>
    /// Treats whitespace-only text as no error, the same as null or empty.
    /// </summary>
    public bool HasErrorMessage { get { return !String.IsNullOrWhiteSpace(this.ErrorMessage); } }

    /// <summary>
    /// 是否提交
    /// </summary>
    private bool _isSubmitted;
    public bool IsSubmitted
    {
      get { return this._isSubmitted; }
      set
      {
        if (this._isSubmitted != value)
        {
          this._isSubmitted = value;
          this.OnPropertyChanged("IsSubmitted");
        }
      }
    }
    #endregion 界面信息

    #region Facade (IDataErrorInfo)
    /// <summary>
    /// Joins the non-blank messages with newlines. If both checks fail the result has two lines,
    /// and if neither fails it is an empty string.
    /// </summary>
    public string Error
    {
      get
      {
        return String.Join(Environment.NewLine,
                           new[] { this["ShippName"], this["Channel"] }.Where(e => !String.IsNullOrWhiteSpace(e)));
      }
    }

    /// <summary>
    /// Returns a message only for ShippName and Channel; any other column name returns String.Empty
    /// and counts as valid. Fields marked as required in other comments, such as RefNo or Tel, are
    /// not checked here.
    /// </summary>
    public string this[string columnName]
    {
      get
      {
        switch (columnName)
        {
          case "ShippName":
            // Whitespace-only names also fail this check.
            if (String.IsNullOrWhiteSpace(ShippName))
              return "收件人名字不能为空";
            break;
          case "Channel":
            if (Channel == null)
              return "物流渠道不能为空";
            break;
        }
        return String.Empty;
      }
    }
    #endregion
  }

}
