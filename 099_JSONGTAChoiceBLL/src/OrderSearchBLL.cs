/*
 * Holds the search criteria for a list of orders, validates the date text through IDataErrorInfo,
 * and on Search copies the criteria into private fields that Filter reads for each order. Each
 * nested SearchOption matches one order field. Its Search parses and stores the keyword, and its
 * instance Filter passes every order while that stored keyword is empty. Static Filter helpers are
 * shared with the fuzzy option, which ORs them together. The expected sequence is construction,
 * which resets and searches, then Filter per order. Edits to status, dates or keyword take effect
 * only at the next successful Search, while SelectedOption and SelectProductType are read live.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using OrderOnlineState = JSON.GTA.Choice.Entity.OrderOnlineState;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// Implements IDataErrorInfo so that bound date fields can show messages from the indexer;
    /// Search runs only while Error is blank.
    /// </summary>
    public class OrderSearchBLL : NotifyPropertyBase, IDataErrorInfo
    {
        public OrderSearchBLL()
        {
            // The list must be filled before Reset, because Reset selects the first entry and
            // Search then calls that entry's Search. FuzzySearchOption is first, so it is the
            // default selection.
            SearchOptionList = new SearchOption[]{
            new FuzzySearchOption(),//模糊搜索
            new SerialNumberSearchOption(),//序号
            new OrderIdSearchOption(),//入库单编号
            new ProductIdsSearchOption(),//产品ID
            new ProductNameSearchOption(),//产品名称
            new StoreCodeSearchOption(),//条形码
            new LocalRemarkSearchOption(),//本地备注
            new ShopNameSearchOption(),//店铺名
            new CreatorSearchOption(),//采购员
            new SupplierIdSearchOption(),//供应商ID
            new SupplierNameSearchOption(),//供应商名称
            new StoreNameSearchOption(),//仓名
            new ShopStoreCodeSearchOption(),//仓code
            };

            // Because Reset ends by calling Search, a new instance already holds a snapshot of
            // cleared criteria and Filter can be used immediately.
            this.Reset();
        }

        #region 属性
        /// <summary>
        /// 关键字
        /// </summary>
        string mKeyword;
        /// <summary>
        /// Keyword reaches an option only when Search is called; the selected option parses it at
        /// that point.
        /// </summary>
        public string Keyword { get { return mKeyword; } set { if (mKeyword != value) { mKeyword = value; OnPropertyChanged(() => Keyword); } } }
        /// <summary>
        /// 搜索选项
        /// </summary>
        public SearchOption[] SearchOptionList { get; private set; }
        /// <summary>
        /// A change of SelectedOption takes effect in Filter at once. The newly selected option
        /// still holds whatever it parsed on its own last Search, and an option that has never
        /// searched passes every order.
        /// </summary>
        SearchOption mSearchOption;
        /// <summary>
        /// 选中的搜索选项
        /// </summary>
        public SearchOption SelectedOption { get { return mSearchOption; } set { if (mSearchOption != value) { mSearchOption = value; OnPropertyChanged(() => SelectedOption); } } }
        /// <summary>
        /// 订单状态
        /// </summary>
        public static readonly OrderOnlineState[] SearchOrderStatusItems = new OrderOnlineState[]{
             OrderOnlineState.All,//所有订单
             OrderOnlineState.PendingInvoices,//待确认
             OrderOnlineState.PendingPayment,//待付款
             OrderOnlineState.PendingReceipt,//待收货
             OrderOnlineState.OrderFinished,//已完成
             OrderOnlineState.OrderInvalid,//无效订单  
        };
        /// <summary>
        /// Search copies OrderStatus into the snapshot; All switches the state check off.
        /// </summary>
        OrderOnlineState mOrderStatus = OrderOnlineState.All;
        /// <summary>
        /// 搜索时的订单状态(OrderOnlineState.All表示所有)
        /// </summary>
        public OrderOnlineState OrderStatus { get { return mOrderStatus; } set { if (mOrderStatus != value) { mOrderStatus = value; OnPropertyChanged(() => OrderStatus); } } }


        /// <summary>
        /// 日期查询类型项
        /// </summary>
        public static readonly AliOrderDateType[] SearchDateTypeItems = new AliOrderDateType[]{
                AliOrderDateType.GmtCreate,//按成交日
                AliOrderDateType.ExpireDate//按超时日
        };
        /// <summary>
        /// DateType chooses which order date CompareDate examines; Reset sets it to GmtCreate.
        /// </summary>
        AliOrderDateType mDateType;
        /// <summary>
        /// 订单日期类型(按创建，过期)
        /// </summary>
        public AliOrderDateType DateType { get { return mDateType; } set { if (mDateType != value) { mDateType = value; OnPropertyChanged(() => DateType); } } }


        /// <summary>
        /// BeginDate and EndDate are free text. The indexer validates them, and Search rewrites any
        /// parsable value into DateTimeFormat.
        /// </summary>
        string mBeginDate;
        /// <summary>
        /// 开始日期
        /// </summary>
        public string BeginDate { get { return mBeginDate; } set { if (mBeginDate != value) { mBeginDate = value; OnPropertyChanged(() => BeginDate); } } }

        /// <summary>
        /// A null or blank EndDate means there is no upper bound once Search runs.
        /// </summary>
        string mEndDate;
        /// <summary>
        /// 结束日期
        /// </summary>
        public string EndDate { get { return mEndDate; } set { if (mEndDate != value) { mEndDate = value; OnPropertyChanged(() => EndDate); } } }
        /// <summary>
        /// Choices for SelectProductType, which CompareProduct reads live rather than through the
        /// Search snapshot.
        /// </summary>
        public static readonly AliOrderProductType[] SearchProductType = new AliOrderProductType[]
        {
            AliOrderProductType.AllProduct,//所有商品
            AliOrderProductType.OnlyOneProduct,//只有一件商品;
            AliOrderProductType.OnlyOneKindProduct,//只有一种产品;
            AliOrderProductType.ManyKindProduct,//多种产品
        };
        /// <summary>
        /// Reset does not touch this value, so the chosen product type survives a reset.
        /// </summary>
        AliOrderProductType mSelectProductType;
        /// <summary>
        /// 搜索的产品类型
        /// </summary>
        public AliOrderProductType SelectProductType { get { return mSelectProductType; } set { if (mSelectProductType != value) { mSelectProductType = value; OnPropertyChanged(() => SelectProductType); } } }
        #endregion
        #region 搜索选项定义
        /// <summary>
        /// 搜索选项抽象类
        /// </summary>
        public abstract class SearchOption
        {
            /// <summary>
            /// 构造
            /// </summary>
            /// <param name="name"></param>
            public SearchOption(string name, bool isMultiple)
                : this(name, isMultiple ? string.Format("请输入{0}，多个{0}请用逗号、分号", name) : ("请输入" + name))
            {
            }
            /// <summary>
            /// Both constructors end here. The bool overload builds the tooltip from the name and
            /// adds a separator hint when isMultiple is true.
            /// </summary>
            public SearchOption(string name, string toolTip)
            {
                Name = name;
                ToolTip = toolTip;
            }

            public string Name { get; private set; }
            public string ToolTip { get; private set; }

            /// <summary>
            /// 搜索
            /// </summary>
            /// <param name="keyword"></param>
            public abstract void Search(string keyword);
            /// <summary>
            /// 过滤
            /// </summary>
            /// <param name="order">等待过滤的订单</param>
            /// <returns>true:通过; false:被过滤掉</returns>
            public abstract bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order);

            #region 默认获取字符串数组的方式(以分割符分元素，需要剔除空元素)
            /// <summary>
            /// 获取数字数组
            /// </summary>
            /// <param name="keyword"></param>
            /// <returns></returns>
            protected long[] GetNumberArray(string keyword)
            {
                // Keeps only tokens that parse as long and returns null when none do. For example,
                // "12, abc;34" splits into 12, abc and 34 and yields [12, 34], while "abc" alone
                // yields null.
                var keywordParts = GetStringArray(keyword);
                if (keywordParts != null)
                {
                    List<long> list = new List<long>();
                    foreach (var i in keywordParts)
                    {
                        long lo;
                        if (long.TryParse(i, out lo))
                        {
                            list.Add(lo);
                        }
                    }
                    if (list.Count > 0)
                    {
                        return list.ToArray();
                    }
                }
                return null;
            }

            /// <summary>
            /// 获取多个字符串数组
            /// </summary>
            /// <param name="keyword"></param>
            /// <returns></returns>
            protected string[] GetStringArray(string keyword)
            {
                // Null or blank input gives null rather than an empty array, and the options treat
                // null as no criterion.
                if (!string.IsNullOrWhiteSpace(keyword))
                {
                    // Separators are ASCII and full-width commas and semicolons, spaces, tabs and
                    // line breaks. RemoveEmptyEntries drops empty tokens, so ", ;" yields nothing.
                    return keyword.Split(new char[] { ',', ';', ' ', '\r', '\n', '\t', '，', '；' }, StringSplitOptions.RemoveEmptyEntries);
                }
                return null;
            }
            #endregion

            #region 自定义分割字符方式获取数组
            /// <summary>
            /// 通过自定义的分割字符获取字符串数组(去除首尾空白并剔除空元素)
            /// </summary>
            /// <param name="keyword"></param>
            /// <param name="splitChars"></param>
            /// <returns></returns>
            protected string[] GetStringArray(string keyword, char[] splitChars)
            {
                if (string.IsNullOrWhiteSpace(keyword))
                {
                    return null;
                }
                // Unlike the default overload, this one trims tokens after splitting, so spaces
                // only separate tokens if they are in splitChars. Tokens that trim to empty are
                // dropped.
                return keyword.Split(splitChars, StringSplitOptions.RemoveEmptyEntries).Select(i => i.Trim()).Where(i => !string.IsNullOrEmpty(i)).ToArray();
            }
            #endregion

            /// <summary>
            /// Returns Name, so the option shows its label wherever it is converted to text.
            /// </summary>
            public override string ToString()
            {
                return this.Name;
            }
        }
        /// <summary>
        /// 模糊搜索(按序号、关键自搜索)
        /// </summary>
        class FuzzySearchOption : SearchOption
        {
            public FuzzySearchOption()
                : base("模糊搜索", "请输入关键字(可搜索序号、产品名称、店铺名称、入库单编号、本地备注、货品ID、创建人、供应商ID、供应商名称、仓Code、仓名)")
            {
            }
            /// <summary>
            /// Holds the trimmed keyword from the last Search; a null keyword leaves the previous
            /// value in place.
            /// </summary>
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                // 如果关键字为空，索有的订单都能通过
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }

                // The number array is parsed once and only the product ID check uses it. The order
                // number check gets the split tokens, and every other check gets the whole trimmed
                // keyword, so "A,B" is one substring for the text checks but two tokens for order
                // numbers.
                long[] longs = GetNumberArray(_keyword);
                // Passes if any single field matches, checked left to right with short-circuiting.
                // For keyword "123", an order passes if its LocalId is 123, its PurchaseOrderNo is
                // exactly 123, a product ID is 123 or its SupplierId is 123. It also passes if
                // product name, remark, barcode, shop name, creator, supplier name, warehouse name
                // or warehouse code contains 123, ignoring case.
                return SerialNumberSearchOption.Filter(order, _keyword)
                    || OrderIdSearchOption.Filter(order, GetStringArray(_keyword))
                    || ProductIdsSearchOption.Filter(order, longs)
                    || ProductNameSearchOption.Filter(order, _keyword)
                    || LocalRemarkSearchOption.Filter(order, _keyword)
                    || StoreCodeSearchOption.Filter(order, _keyword)
                    || ShopNameSearchOption.Filter(order, _keyword)
                    || CreatorSearchOption.Filter(order, _keyword)
                    || SupplierIdSearchOption.Filter(order, _keyword)
                    || SupplierNameSearchOption.Filter(order, _keyword)
                    || StoreNameSearchOption.Filter(order, _keyword)
                    || ShopStoreCodeSearchOption.Filter(order, _keyword)
                    ;
            }
        }
        /// <summary>
        /// 订单编号
        /// </summary>
        public class OrderIdSearchOption : SearchOption
        {
            public OrderIdSearchOption()
                : base("入库单编号", "请输入入库单编号，多个入库单编号请用逗号、分号、空格隔开")
            {
            }
            /// <summary>
            /// A blank search leaves OrderIds null, which makes the instance Filter pass every
            /// order.
            /// </summary>
            public string[] OrderIds { get; private set; }
            public override void Search(string keyword)
            {
                OrderIds = GetStringArray(keyword);
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (OrderIds == null || OrderIds.Length == 0)
                {
                    return true;
                }
                return Filter(order, OrderIds);
            }
            /// <summary>
            /// The static form matches PurchaseOrderNo exactly and case-sensitively. It returns
            /// false for a null or empty list, so inside fuzzy search an empty token list matches
            /// nothing rather than everything.
            /// </summary>
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string[] orderIds)
            {
                if (orderIds != null && orderIds.Length > 0)
                {
                    return orderIds.Contains(order.PurchaseOrderNo);
                }
                return false;
            }
        }
        /// <summary>
        /// 产品名称
        /// </summary>
        class ProductNameSearchOption : SearchOption
        {
            public ProductNameSearchOption()
                : base("产品名称", false)
            {
            }
            /// <summary>
            /// Trimmed keyword from the last Search, kept as one substring; commas are not treated
            /// as separators here.
            /// </summary>
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            /// <summary>
            /// Passes when any product line's name contains the keyword, ignoring case under the
            /// current culture; a null product list or a null name never matches.
            /// </summary>
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                if (order.OrderProducts != null)
                {
                    foreach (var i in order.OrderProducts)
                    {
                        if (i.ProductName != null && i.ProductName.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 产品ID
        /// </summary>
        class ProductIdsSearchOption : SearchOption
        {
            public ProductIdsSearchOption()
                : base("货品ID", true)
            {
            }
            /// <summary>
            /// GetNumberArray discards non-numeric tokens, so "12,x" searches for 12 only, while
            /// "x" alone clears the criterion and every order passes.
            /// </summary>
            long[] _productIds;
            public override void Search(string keyword)
            {
                _productIds = GetNumberArray(keyword);
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (_productIds == null || _productIds.Length == 0)
                {
                    return true;
                }
                return Filter(order, _productIds);
            }
            /// <summary>
            /// Passes when any product line's ProductId is in the list; an order without a product
            /// list fails.
            /// </summary>
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, long[] productIds)
            {
                if (productIds != null && productIds.Length > 0)
                {
                    if (order.OrderProducts != null)
                    {
                        foreach (var i in order.OrderProducts)
                        {
                            if (productIds.Contains(i.ProductId))
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// 商品条码
        /// </summary>
        class StoreCodeSearchOption : SearchOption
        {
            public StoreCodeSearchOption()
                : base("条形码", true)
            {
            }
            /// <summary>
            /// Unlike most options, this one keeps the keyword split into tokens; for example, "A1
            /// B2" becomes A1 and B2.
            /// </summary>
            string[] _stringArray;
            public override void Search(string keyword)
            {
                _stringArray = GetStringArray(keyword);
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                // An order passes if any token is a case-insensitive substring of any product
                // line's StoreCode. Orders are rejected only when tokens exist and none is found,
                // and with no tokens every order passes.
                if (_stringArray != null && _stringArray.Length > 0)
                {
                    foreach (var storecode in _stringArray)
                    {
                        if (order.OrderProducts != null)
                        {
                            foreach (var p in order.OrderProducts)
                            {
                                if (p.StoreCode != null
                                    && p.StoreCode.IndexOf(storecode, StringComparison.CurrentCultureIgnoreCase) != -1)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
                return true;
            }
            /// <summary>
            /// The static form used by fuzzy search treats the whole keyword as one substring, so
            /// "A1 B2" matches only a barcode containing that exact text.
            /// </summary>
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                if (order.OrderProducts != null)
                {
                    foreach (var p in order.OrderProducts)
                    {
                        if (p.StoreCode != null
                           && p.StoreCode.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 本地备注搜索
        /// </summary>
        class LocalRemarkSearchOption : SearchOption
        {
            public LocalRemarkSearchOption()
                : base("本地备注", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Case-insensitive substring match on the order's own LocalRemark; a null remark
                // never matches.
                if (order.LocalRemark != null && order.LocalRemark.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                return false;
            }
        }

        

        /// <summary>
        /// 采购员搜索(留空不搜索)
        /// </summary>
        class CreatorSearchOption : SearchOption
        {
            public CreatorSearchOption()
                : base("创建人", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Case-insensitive substring match on the order's Creator field; a null creator
                // never matches.
                if (order.Creator != null && order.Creator.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 供应商Id搜索
        /// </summary>
        class SupplierIdSearchOption : SearchOption
        {
            public SupplierIdSearchOption()
                : base("供应商ID", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            /// <summary>
            /// Supplier ID is compared exactly, not as a substring. "123" matches SupplierId 123
            /// but not 1234, and a keyword that does not parse as a long, including "1,2", matches
            /// nothing.
            /// </summary>
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                long supplierId;
                if (long.TryParse(keyword, out supplierId))
                {
                    return order.SupplierId == supplierId;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 供应商姓名(包含关键字)
        /// </summary>
        class SupplierNameSearchOption : SearchOption
        {
            public SupplierNameSearchOption()
                : base("供应商名", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Supplier name uses a case-insensitive substring, unlike the ID option, which
                // needs an exact number.
                if (order.SupplierName != null && order.SupplierName.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 仓名搜索(留空不搜索)
        /// </summary>
        class StoreNameSearchOption : SearchOption
        {
            public StoreNameSearchOption()
                : base("仓名", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Case-insensitive substring match on the order's StoreName; a null name never
                // matches.
                if (order.StoreName != null && order.StoreName.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 仓code搜索(留空不搜索)
        /// </summary>
        class ShopStoreCodeSearchOption : SearchOption
        {
            public ShopStoreCodeSearchOption()
                : base("仓Code", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Checks the order-level StoreCode, whereas StoreCodeSearchOption searches the
                // StoreCode of each product line.
                if (order.StoreCode != null && order.StoreCode.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 店铺名称
        /// </summary>
        class ShopNameSearchOption : SearchOption
        {
            public ShopNameSearchOption()
                : base("店铺名称", false)
            {
            }
            string _keyword;
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            /// <summary>
            /// 按店铺名称搜索
            /// </summary>
            /// <param name="keyword"></param>
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Matches on the Nickname of the order's CurrentShop, ignoring case.
                if (order.CurrentShop.Nickname != null && order.CurrentShop.Nickname.IndexOf(keyword, StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 序号
        /// </summary>
        class SerialNumberSearchOption : SearchOption
        {
            public SerialNumberSearchOption()
                : base("序号", false)
            {
            }
            string _keyword;
            public override void Search(string keyword)
            {
                if (keyword != null)
                {
                    _keyword = keyword.Trim();
                }
            }
            public override bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order)
            {
                if (string.IsNullOrWhiteSpace(_keyword))
                {
                    return true;
                }
                return Filter(order, _keyword);
            }
            public static bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder order, string keyword)
            {
                // Unlike the other static helpers, this one passes a blank keyword.
                if (string.IsNullOrWhiteSpace(keyword))
                {
                    return true;
                }
                int i = 0;
                // The keyword must parse as an int equal to LocalId; for example, "42" matches
                // LocalId 42.
                int.TryParse(keyword, out i);
                return order.LocalId == i;
            }
        }


        #endregion

        #region 校验
        /// <summary>
        /// Search checks this value before taking a snapshot, and any non-blank text blocks the
        /// search.
        /// </summary>
        public string Error { get { return this.GetError(); } }
        /// <summary>
        /// Search uses this format to rewrite parsed dates, so both date fields show uniform text
        /// after a successful search.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Validates BeginDate and EndDate per field and returns an empty string for any other
        /// column name. Each date field reports unparsable text and also checks the date order, so
        /// when the begin date is later than the end date, both fields show the same message.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string error = string.Empty;

                switch (columnName)
                {
                    case "BeginDate":
                        if (!string.IsNullOrWhiteSpace(BeginDate))
                        {
                            DateTime begin;
                            if (DateTime.TryParse(BeginDate, out begin))
                            {
                                DateTime end;
                                // The order check runs only when both dates parse. An unparsable
                                // EndDate is reported under the EndDate column, not here.
                                if (DateTime.TryParse(EndDate, out end))
                                {
                                    if (begin > end)
                                    {
                                        return Lang.EndTimeMustBeGreaterThanStartTime;
                                    }
                                }
                            }
                            else
                            {
                                // The invalid-format message template receives the current time as
                                // its argument.
                                return string.Format(Formats.InvalidDateTimeFormat, DateTime.Now);
                            }
                        }
                        break;
                    case "EndDate":
                        if (!string.IsNullOrWhiteSpace(EndDate))
                        {
                            DateTime end;
                            if (DateTime.TryParse(EndDate, out end))
                            {
                                DateTime begin;
                                if (DateTime.TryParse(BeginDate, out begin))
                                {
                                    if (begin > end)
                                    {
                                        return Lang.EndTimeMustBeGreaterThanStartTime;
                                    }
                                }
                            }
                            else
                            {
                                return string.Format(Formats.InvalidDateTimeFormat, DateTime.Now);
                            }
                        }
                        break;
                }
                return error;
            }

        }
        #endregion

        #region Search
        /// <summary>
        /// 重置
        /// 刷新时需要先清空查询条件
        /// </summary>
        public void Reset()
        {
            // Restores the default criteria and searches at once so that the snapshot matches the
            // cleared fields. With a blank Keyword, the first option lets every order through.
            SelectedOption = SearchOptionList.FirstOrDefault();
            Keyword = string.Empty;
            OrderStatus = OrderOnlineState.All;
            DateType = AliOrderDateType.GmtCreate;
            BeginDate = null;
            EndDate = null;
            Search();
        }

        /// <summary>
        /// 根据当前条件形成了一个搜索条件对象
        /// 查询条件都没问题，就产生Search对象，如果当前值发生过变化了，Search会改变失效，这样在过滤的时候，就以Filter形成的对象条件过滤订单
        /// </summary>
        /// <returns></returns>
        public bool Search()
        {
            // Runs only when Error is blank. Otherwise it returns false and the previous snapshot
            // stays in force, so Filter keeps using the last valid criteria.
            if (string.IsNullOrWhiteSpace(Error))
            {
                // Only the selected option receives the keyword; the other options keep whatever
                // they parsed before.
                this.SelectedOption.Search(this.Keyword);
                _fOrderStatus = OrderStatus;
                _fDateType = DateType;
                // On failure TryParse leaves _fBeginDate at DateTime.MinValue, so _fHasBeginDate
                // records whether the bound applies; null or blank text therefore means no lower
                // bound.
                bool isDt = DateTime.TryParse(BeginDate, out _fBeginDate);
                _fHasBeginDate = isDt;

                if (isDt)
                {
                    // Writes back the normalised text in yyyy-MM-dd HH:mm:ss form, which raises a
                    // change notice for BeginDate; a later Search parses it back to the same
                    // value.
                    this.BeginDate = _fBeginDate.ToString(DateTimeFormat);
                }
                // EndDate is parsed independently of BeginDate, so a search with only an end date
                // filters by the upper bound alone.
                _fHasEndDate = DateTime.TryParse(EndDate, out _fEndDate);
                if (_fHasEndDate)
                {
                    this.EndDate = _fEndDate.ToString(DateTimeFormat);
                }
                return true;
            }
            return false;
        }
        #region 过滤相关
        //保存的过滤条件
        bool _fHasBeginDate;
        /// <summary>
        /// Snapshot taken by Search and read by CompareOrderState and CompareDate. The Has flags
        /// say whether each bound applies, because the DateTime fields hold MinValue when parsing
        /// failed.
        /// </summary>
        bool _fHasEndDate;
        OrderOnlineState _fOrderStatus;
        AliOrderDateType _fDateType;
        DateTime _fBeginDate;
        DateTime _fEndDate;
        /// <summary>
        /// 过滤入库订单
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Filter(JSON.GTA.Choice.Entity.ChoiceOrder value)
        {
            // Every check must pass, evaluated left to right with short-circuiting, and a null
            // order is rejected before any check reads it. State and dates come from the Search
            // snapshot, while product type and the selected option are read as they are now.
            return value!=null
                &&CompareOrderState(value)//订单状态
                &&CompareDate(value)//日期范围
                &&CompareProduct(value)//商品类型
                &&SelectedOption.Filter(value);//单个条件 
        }

        private bool CompareDate(JSON.GTA.Choice.Entity.ChoiceOrder value)
        {
            bool result = true;
            // With neither bound set no date is examined, so orders with missing dates still pass.
            if (_fHasBeginDate || _fHasEndDate)
            {
                switch (_fDateType)
                {
                    case AliOrderDateType.GmtCreate:
                        result = CompareDate(value.GmtCreate);
                        break;
                    case AliOrderDateType.ExpireDate:
                        result = CompareDate(value.GmtExpiration);
                        break;                       
                    // Any date type other than the two listed rejects the order whenever a bound
                    // is set.
                    default:
                        result = false;
                        break;
                }
            }
            

            return result;
        }

        private bool CompareDate(DateTime? value)
        {
            // Both bounds are inclusive: with begin B and end E, a date passes when B <= date <=
            // E. This overload is reached only when a bound is set, so an order with a null date
            // fails.
            if (value != null)
            {
                if (_fHasBeginDate && !(_fBeginDate <= value))
                {
                    return false;
                }
                else if (_fHasEndDate && !(_fEndDate >= value))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An order without a product list passes only AllProduct and unknown options. One product line
        /// with quantity 1 counts as one item, one line with a higher quantity as one kind, and
        /// more than one line as many kinds; an order with no product lines fits none of these.
        /// </summary>
        private bool CompareProduct(JSON.GTA.Choice.Entity.ChoiceOrder value)
        {
            switch (SelectProductType)
            {
                case AliOrderProductType.AllProduct://全部
                    return true;

                case AliOrderProductType.OnlyOneProduct://只有一件商品
                    // A single line with a quantity below 1 fails both the one-item and the
                    // one-kind case.
                    return value.OrderProducts != null && value.OrderProducts.Length == 1 && value.OrderProducts[0].Quantity == 1;

                case AliOrderProductType.OnlyOneKindProduct://只有一种产品,可以多个
                    return value.OrderProducts != null && value.OrderProducts.Length == 1 && value.OrderProducts[0].Quantity > 1;

                case AliOrderProductType.ManyKindProduct://多种产品
                    // Two or more product lines count as many kinds whatever their quantities.
                    return value.OrderProducts != null && value.OrderProducts.Length > 1;

                default://默认通过
                    return true;
            }
        }

        private bool CompareOrderState(JSON.GTA.Choice.Entity.ChoiceOrder value)
        {
            // Any specific state also requires the general invoice type, so backup orders pass
            // only when the state is All. For example, with PendingReceipt selected, an order
            // passes only if its OnlineState is PendingReceipt and it is a general invoice.
            return _fOrderStatus == OrderOnlineState.All || (value.OnlineState == _fOrderStatus && value.OrderType==JSON.GTA.Choice.Entity.ChoiceOrderType.GeneralInvoice);
        }
        #endregion
        #endregion
    }
}
