/*
 * Defines the print-template model: PrintItem is one printable field with its font settings and a
 * preview caption, and PrintTemplate holds a named template's layout options and its list of
 * PrintItem. Both raise PropertyChanged from their setters only when the stored value changes. The
 * static SetFieldItems turns a flat selection of PrintInfoEnum values into five fixed layout
 * regions, each a new list of fresh PrintItem objects carrying default settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.LogisticsNew.Model.Print
{
    /// <summary>
    /// 打印项目信息
    /// </summary>
    public class PrintItem : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized on the event's backing field keeps subscribers out of binary serialization
        /// of the item.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local guards against a handler being removed between the null check and
            // the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// 类型
        /// </summary>
        public PrintInfoEnum PrintFieldEnum { get; set; }

        /// <summary>
        /// 文字大小
        /// </summary>
        private int _fontSize = 8;

        /// <summary>
        /// Starts at 8 rather than 0, so every PrintItem made by SetFieldItems has font size 8
        /// until changed; nothing in this file links it to SelectFontSize or to the template's
        /// DefaultFontSize.
        /// </summary>
        public int FontSize
        {
            set
            {
                if (_fontSize != value)
                {
                    _fontSize = value;
                    OnPropertyChanged("FontSize");
                }
            }
            get { return _fontSize; }
        }

        /// <summary>
        /// Starts false, so items built by SetFieldItems begin unselected.
        /// </summary>
        private bool _isSelect;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect
        {
            set
            {
                if (_isSelect != value)
                {
                    _isSelect = value;
                    OnPropertyChanged("IsSelect");
                }
            }
            get { return _isSelect; }
        }

        /// <summary>
        /// Starts at the zero value of PrintSizeEnum and is stored apart from the numeric FontSize.
        /// </summary>
        private PrintSizeEnum _selectFontSize;
        /// <summary>
        /// 文字大小
        /// </summary>
        public PrintSizeEnum SelectFontSize
        {
            set
            {
                if (_selectFontSize != value)
                {
                    _selectFontSize = value;
                    OnPropertyChanged("SelectFontSize");
                }
            }
            get { return _selectFontSize; }
        }

        private bool _isFontWeight;
        /// <summary>
        /// 加粗
        /// </summary>
        public bool IsFontWeight
        {
            set
            {
                if (_isFontWeight != value)
                {
                    _isFontWeight = value;
                    OnPropertyChanged("IsFontWeight");
                }
            }
            get { return _isFontWeight; }
        }

        /// <summary>
        /// Computed on every read from PrintFieldEnum and raises no PropertyChanged; PrintFieldEnum
        /// does not notify either, so a bound preview is not refreshed when the field type is
        /// changed after binding.
        /// </summary>
        public string Preview
        {
            get
            {
                var str = PrintFieldEnum.GetDisplayShortName();
                // The full-width colon is added only after a non-blank short name: a short name
                // "A" with description "B" gives "A：B", while a blank short name gives just "B",
                // and a null one concatenates as empty.
                if (!string.IsNullOrWhiteSpace(str))
                {
                    str += "：";
                }
                return str + PrintFieldEnum.GetDisplayDescription();
            }
        }
    }

    /// <summary>
    /// 打印模板
    /// </summary>
    public class PrintTemplate : INotifyPropertyChanged
    {
        /// <summary>
        /// Same notification pattern as PrintItem, with its own event, so listeners subscribe to
        /// template and item changes separately.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 空对象
        /// </summary>
        public static PrintTemplate Empty { get; } = new PrintTemplate
        {
            IsEmpty = true
        };
        /// <summary>
        /// 是否为空
        /// </summary>
        public bool IsEmpty { get; set; }
        /// <summary>
        /// 主键Id
        /// </summary>
        public int SeqId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        private string _name;

        public string Name
        {
            set
            {
                // Value comparison of strings: reassigning an equal name does not notify; Name is
                // also what ToString returns.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
            get { return _name; }
        }
        /// <summary>
        /// 打印方式
        /// </summary>
        public PrintTypeEnum PrintType { get; set; }

        private MergeProductTypeEnum _mergeProduct;
        /// <summary>
        /// 是否合并产品
        /// </summary>
        public MergeProductTypeEnum MergeProduct
        {
            set
            {
                // Enum-backed options such as this one start at the enum's zero value until
                // assigned.
                if (_mergeProduct != value)
                {
                    _mergeProduct = value;
                    OnPropertyChanged("MergeProduct");
                }
            }
            get { return _mergeProduct; }
        }

        private bool _printTime;
        /// <summary>
        /// 打印时间
        /// </summary>
        public bool PrintTime
        {
            get { return _printTime; }
            set
            {
                if (_printTime != value)
                {
                    _printTime = value;
                    OnPropertyChanged("PrintTime");
                }
            }
        }

        private bool _skuOrder;
        /// <summary>
        /// SKU优先排序
        /// </summary>
        public bool SkuOrder
        {
            set
            {
                // Nothing in this class ties SkuOrder to SelectSortType; each is stored and
                // notified on its own.
                if (_skuOrder != value)
                {
                    _skuOrder = value;
                    OnPropertyChanged("SkuOrder");
                }
            }
            get { return _skuOrder; }
        }

        private SortProductTypeEnum _selectSortType;
        /// <summary>
        /// 排序方式
        /// </summary>
        public SortProductTypeEnum SelectSortType
        {
            set
            {
                if (_selectSortType != value)
                {
                    _selectSortType = value;
                    OnPropertyChanged("SelectSortType");
                }
            }
            get { return _selectSortType; }
        }

        private int _leftMargin;
        /// <summary>
        /// 左边距
        /// </summary>
        public int LeftMargin
        {
            set
            {
                // Margins are plain ints with no range check, so zero or negative values are
                // stored as given.
                if (_leftMargin != value)
                {
                    _leftMargin = value;
                    OnPropertyChanged("LeftMargin");
                }
            }
            get { return _leftMargin; }
        }

        private int _topMargin;
        /// <summary>
        /// 上边距
        /// </summary>

        public int TopMargin
        {
            set
            {
                if (_topMargin != value)
                {
                    _topMargin = value;
                    OnPropertyChanged("TopMargin");
                }
            }
            get { return _topMargin; }
        }

        private ImageTypeEnum _imageType;
        /// <summary>
        /// 打印图片类型
        /// </summary>
        public ImageTypeEnum ImageType
        {
            set
            {
                // ImageType and ImageSize are independent; changing the type does not reset or
                // validate the size.
                if (_imageType != value)
                {
                    _imageType = value;
                    OnPropertyChanged("ImageType");
                }
            }
            get { return _imageType; }
        }

        private int _imageSize;
        /// <summary>
        /// 图片大小
        /// </summary>

        public int ImageSize
        {
            set
            {
                if (_imageSize != value)
                {
                    _imageSize = value;
                    OnPropertyChanged("ImageSize");
                }
            }
            get { return _imageSize; }
        }

        private List<PrintItem> _printItems;
        /// <summary>
        /// 打印项
        /// </summary>
        public List<PrintItem> PrintItems
        {
            set
            {
                // The guard compares list references, so only assigning a different list raises
                // PropertyChanged; List<T> gives no notice when items are added, removed or
                // reordered, and reassigning the same instance after editing it raises nothing
                // either.
                if (_printItems != value)
                {
                    _printItems = value;
                    OnPropertyChanged("PrintItems");
                }
            }
            get { return _printItems; }
        }

        /// <summary>
        /// Starts at 0, unlike PrintItem's FontSize, which starts at 8.
        /// </summary>
        private int _defaultFontSize;
        /// <summary>
        /// 默认文字大小
        /// </summary>
        public int DefaultFontSize
        {
            set
            {
                if (_defaultFontSize != value)
                {
                    _defaultFontSize = value;
                    OnPropertyChanged("DefaultFontSize");
                }
            }
            get { return _defaultFontSize; }
        }


        /// <summary>
        /// Sorts the selected field types into five regions: order info, right-hand order info,
        /// product info, bottom info and bar-code bottom. Each out list is newly created, never
        /// null, possibly empty. Within a region the order comes from the checks below, not from
        /// selectTypes; a value listed twice still yields one item, and values belonging to no
        /// region are dropped. selectTypes must not be null, since Contains is called on it.
        /// </summary>
        public static void SetFieldItems(List<PrintInfoEnum> selectTypes, out List<PrintItem> orderInfos, out List<PrintItem> orderRightInfos, out List<PrintItem> productInfos, out List<PrintItem> buttomInfos, out List<PrintItem> barCodeButtom)
        {
            // Example: for [Remark, ProSku, OrderId, OrderId] the result is orderInfos [OrderId],
            // productInfos [ProSku], buttomInfos [Remark], and orderRightInfos and barCodeButtom
            // empty.
            orderInfos = new List<PrintItem>();
            if (selectTypes.Contains(PrintInfoEnum.OrderId))
            {
                orderInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.OrderId
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.TrackNumber))
            {
                orderInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.TrackNumber
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.PackageId))
            {
                orderInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.PackageId
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.Buyer))
            {
                orderInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.Buyer
                });
            }

            // Right-hand order region, in this order: ChannelName, LogisticsComplany, ShopName,
            // Receiver.
            orderRightInfos = new List<PrintItem>();
            if (selectTypes.Contains(PrintInfoEnum.ChannelName))
            {
                orderRightInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ChannelName
                });
            }

            if (selectTypes.Contains(PrintInfoEnum.LogisticsComplany))
            {
                orderRightInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.LogisticsComplany
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.ShopName))
            {
                orderRightInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ShopName
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.Receiver))
            {
                orderRightInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.Receiver
                });
            }

            // Product region, in this order: ProSku, ProQuantity, ProSpecification, ProPrice,
            // ProductName, ProBuyerRemark.
            productInfos = new List<PrintItem>();
            if (selectTypes.Contains(PrintInfoEnum.ProSku))
            {
                productInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ProSku
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.ProQuantity))
            {
                productInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ProQuantity
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.ProSpecification))
            {
                productInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ProSpecification
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.ProPrice))
            {
                productInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ProPrice
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.ProductName))
            {
                productInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ProductName
                });
            }
            if (selectTypes.Contains(PrintInfoEnum.ProBuyerRemark))
            {
                productInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.ProBuyerRemark
                });
            }

            // Filled before buttomInfos although declared after it; out parameters only need
            // assigning before return, so this order does not affect callers. TotalCount is its
            // sole candidate.
            barCodeButtom = new List<PrintItem>();
            if (selectTypes.Contains(PrintInfoEnum.TotalCount))
            {
                barCodeButtom.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.TotalCount
                });
            }

            // Bottom region puts SellerRemark ahead of Remark when both are selected.
            buttomInfos = new List<PrintItem>();
            if (selectTypes.Contains(PrintInfoEnum.SellerRemark))
            {
                buttomInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.SellerRemark
                });
            }

            if (selectTypes.Contains(PrintInfoEnum.Remark))
            {
                buttomInfos.Add(new PrintItem
                {
                    PrintFieldEnum = PrintInfoEnum.Remark
                });
            }
        }

        /// <summary>
        /// Returns Name as is, so the shared Empty template, created without a name, yields null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
