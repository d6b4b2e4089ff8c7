/*
 * Holds the search state and row predicates for two product lists. The plain-named members filter
 * warehouse products (ChoiceWarehouseProduct) through Filter, and the members ending in 1 filter
 * SKU products (ChoiceSkuProduct) through Filter1. Each list has its offered search types, a
 * selected type, and its search text held twice: as a one-line SearchText and as a multi-line
 * SearchTexts, each setter rewriting the other. Setters raise OnPropertyChanged only when the
 * value differs. A blank text lets every row pass; otherwise GetStringArray turns the lower-cased
 * text into terms, and the selected type decides which fields are compared and whether by
 * substring or exact match.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.BLL.ImageUpLoadHandle;
using JSON.GTA.Tasks;
namespace JSON.GTA.Choice.BLL
{
    public class WarehouseProductSearchBLL : NotifyPropertyBase
    {
        /// <summary>
        /// 查询类型下拉框
        /// </summary>
        private WarehouseProductSearchType[] _SearchTypes = new WarehouseProductSearchType[] {
            WarehouseProductSearchType.FuzzySearch,
            WarehouseProductSearchType.ScitemId,
            WarehouseProductSearchType.WarehouseName,
            WarehouseProductSearchType.ItemCode,
            WarehouseProductSearchType.WhcbarCode
        };


        /// <summary>
        /// Each value offered here has its own case in Filter.
        /// </summary>
        public WarehouseProductSearchType[] SearchTypes
        {
            get
            {
                return this._SearchTypes;
            }
            set
            {
                // Arrays compare by reference, so assigning a new array with the same contents
                // still raises the notification.
                if (this._SearchTypes != value)
                {
                    this._SearchTypes = value;
                    OnPropertyChanged("SearchTypes");
                }
            }
        }

        /// <summary>
        /// Options for the SKU list, each with its own case in Filter1; WarehouseName is not
        /// offered here and has no case there.
        /// </summary>
        private WarehouseProductSearchType[] _SearchTypes1 = new WarehouseProductSearchType[] {
               WarehouseProductSearchType.FuzzySearch,
               WarehouseProductSearchType.ProductId,
               WarehouseProductSearchType.CommodityName,
               WarehouseProductSearchType.ScitemId,
               WarehouseProductSearchType.ItemCode,
               WarehouseProductSearchType.WhcbarCode
        };
        public WarehouseProductSearchType[] SearchTypes1
        {
            get
            {
                return this._SearchTypes1;
            }
            set
            {
                if (this._SearchTypes1 != value)
                {
                    this._SearchTypes1 = value;
                    OnPropertyChanged("SearchTypes1");
                }
            }
        }
        /// <summary>
        /// 默认是SKUID查询
        /// </summary>
        private WarehouseProductSearchType _selectSearchType = WarehouseProductSearchType.ScitemId;
        /// <summary>
        /// 选中的查询方式
        /// </summary>
        public WarehouseProductSearchType SelectSearchType
        {
            get
            {
                return this._selectSearchType;
            }

            set
            {
                if (this._selectSearchType != value)
                {
                    this._selectSearchType = value;
                    OnPropertyChanged("SelectSearchType");
                }
            }
        }

        /// <summary>
        /// 默认是商品ID查询
        /// </summary>
        private WarehouseProductSearchType _selectSearchType1 = WarehouseProductSearchType.ProductId;
        /// <summary>
        /// 选中的查询方式
        /// </summary>
        public WarehouseProductSearchType SelectSearchType1
        {
            get
            {
                return this._selectSearchType1;
            }

            set
            {
                if (this._selectSearchType1 != value)
                {
                    this._selectSearchType1 = value;
                    OnPropertyChanged("SelectSearchType1");
                }
            }
        }
        /// <summary>
        /// 检索的文本
        /// </summary>
        private string _searchText;
        /// <summary>
        /// 检索的文本
        /// </summary>
        private string _searchText1;
        /// <summary>
        /// Setting the one-line text rebuilds SearchTexts from its tokens: "a,b c" becomes a, b and
        /// c on separate lines, with separators and empty pieces dropped.
        /// </summary>
        public string SearchText
        {
            get
            {
                return this._searchText;
            }
            set
            {
                if (this._searchText != value)
                {
                    this._searchText = value;
                    OnPropertyChanged("SearchText");
                    // IsUpdateSearchText stops the SearchTexts setter from writing back into
                    // SearchText during this update, so the text entered here stays as typed,
                    // separators included.
                    if (!IsUpdateSearchText)
                    {
                        IsUpdateSearchText = true;
                        if (!string.IsNullOrWhiteSpace(this.SearchText))
                        {
                            // The blank check above ensures GetStringArray returns an array rather
                            // than null.
                            this.SearchTexts = string.Join("\r\n", GetStringArray(this.SearchText));
                        }
                        else
                        {
                            this.SearchTexts = string.Empty;
                        }
                        IsUpdateSearchText = false;
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors SearchText for the SKU list, rebuilding SearchText1s.
        /// </summary>
        public string SearchText1
        {
            get
            {
                return this._searchText1;
            }
            set
            {
                if (this._searchText1 != value)
                {
                    this._searchText1 = value;
                    OnPropertyChanged("SearchText1");
                    // Uses the same guard as the warehouse pair.
                    if (!IsUpdateSearchText)
                    {
                        IsUpdateSearchText = true;
                        if (!string.IsNullOrWhiteSpace(this.SearchText1))
                        {
                            this.SearchText1s = string.Join("\r\n", GetStringArray(this.SearchText1));
                        }
                        else
                        {
                            this.SearchText1s = string.Empty;
                        }
                        IsUpdateSearchText = false;
                    }
                }
            }
        }

        private string _searchTexts;
        /// <summary>
        /// One guard serves both pairs. Each setter writes only its own partner, so sharing the
        /// guard blocks nothing across lists. It is reset after the partner write, so the next edit
        /// syncs again.
        /// </summary>
        private bool IsUpdateSearchText = false;
        /// <summary>
        /// Multi-line form. Setting it joins the pieces SplitExt returns for "\r\n" with single
        /// spaces and stores the result in SearchText.
        /// </summary>
        public string SearchTexts
        {
            get
            {
                return this._searchTexts;
            }
            set
            {
                if (this._searchTexts != value)
                {
                    this._searchTexts = value;
                    OnPropertyChanged("SearchTexts");
                    if (!IsUpdateSearchText)
                    {
                        IsUpdateSearchText = true;
                        if (!string.IsNullOrWhiteSpace(this.SearchTexts))
                        {
                            // Only blank versus non-blank decides the branch, so an all-whitespace
                            // value clears SearchText.
                            this.SearchText = string.Join(" ", this.SearchTexts.SplitExt("\r\n"));
                        }
                        else
                        {
                            this.SearchText = string.Empty;
                        }
                        IsUpdateSearchText = false;
                    }
                }
            }
        }

        private string _searchText1s;
        /// <summary>
        /// Multi-line form for the SKU list, synced into SearchText1 the same way.
        /// </summary>
        public string SearchText1s
        {
            get
            {
                return this._searchText1s;
            }
            set
            {
                if (this._searchText1s != value)
                {
                    this._searchText1s = value;
                    OnPropertyChanged("SearchText1s");
                    if (!IsUpdateSearchText)
                    {
                        IsUpdateSearchText = true;
                        if (!string.IsNullOrWhiteSpace(this.SearchText1s))
                        {
                            this.SearchText1 = string.Join(" ", this.SearchText1s.SplitExt("\r\n"));
                        }
                        else
                        {
                            this.SearchText1 = string.Empty;
                        }
                        IsUpdateSearchText = false;
                    }
                }
            }
        }

        public bool Filter(ChoiceWarehouseProduct order)
        {
            bool result = false;
            //是否有检索文本
            if (!string.IsNullOrWhiteSpace(this.SearchText))
            {
                // The whole lower-cased text comes first, then its tokens: "Ab 12" gives ["ab 12",
                // "ab", "12"]. An exact mode can therefore match either the full phrase or any
                // single word.
                string[] searchTexts = GetStringArray(this.SearchText.ToLower(), true);
                // Types without a case here, such as ProductId or CommodityName, leave result
                // false, so every row is rejected while text is present.
                switch (this.SelectSearchType)
                {
                    // Substring mode: a row passes when any term occurs in ScitemId's text or in
                    // the lower-cased, trimmed Title, ItemCode or WhcbarCode. Blank fields are
                    // skipped, and the inner break stops at the first hit.
                    case WarehouseProductSearchType.FuzzySearch:
                        foreach (string item in searchTexts)
                        {
                            // ScitemId's text is compared as is, while the terms are lower-case.
                            if (order.ScitemId.ToString().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order.Title?.ToLower()?.Trim()) && order.Title.ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order?.ItemCode?.ToString()?.ToLower()?.Trim()) && order.ItemCode.ToString().ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order?.WhcbarCode?.ToString()?.ToLower()?.Trim()) && order.WhcbarCode.ToString().ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                        }
                        break;
                    // Exact modes: the field must equal one of the terms. ScitemId is used as is,
                    // and the other fields are lower-cased and trimmed.
                    case WarehouseProductSearchType.ScitemId:
                        result = searchTexts.Contains(order.ScitemId.ToString());
                        break;
                    case WarehouseProductSearchType.WarehouseName:
                        // Title stands for the warehouse name here; a null Title yields null,
                        // which no term equals, so the row fails.
                        result = searchTexts.Contains(order.Title?.ToLower()?.Trim());
                        break;
                    case WarehouseProductSearchType.ItemCode:
                        result = searchTexts.Contains(order?.ItemCode?.ToString()?.ToLower()?.Trim());
                        break;
                    case WarehouseProductSearchType.WhcbarCode:
                        result = searchTexts.Contains(order?.WhcbarCode?.ToString()?.ToLower()?.Trim());
                        break;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }


        /// <summary>
        /// 通过关键字获取字符串集合
        /// </summary>
        protected string[] GetStringArray(string keyword, bool isNoumenon = false)
        {
            // isNoumenon puts the whole keyword in front of its tokens; Filter and Filter1 pass it
            // so that exact matching can hit a value containing several words.
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                List<string> searchs = new List<string>();
                if (isNoumenon)
                {
                    searchs.Add(keyword);
                }
                // Splits on ASCII and full-width commas and semicolons, spaces, tabs and line
                // breaks. RemoveEmptyEntries drops the gaps, so "a,,b" gives a and b.
                searchs.AddRange(keyword.Split(new char[] { ',', ';', ' ', '\r', '\n', '\t', '，', '；' }, StringSplitOptions.RemoveEmptyEntries));
                return searchs.ToArray();
            }
            // Blank input returns null; every caller shown checks for blank text first.
            return null;
        }

        /// <summary>
        /// SKU version of Filter, driven by SearchText1 and SelectSearchType1; ScitemId, ItemCode
        /// and WhcbarCode come from the row's WarehouseProduct.
        /// </summary>
        public bool Filter1(ChoiceSkuProduct order)
        {
            bool result = false;
            //是否有检索文本
            if (!string.IsNullOrWhiteSpace(this.SearchText1))
            {
                string[] searchTexts = GetStringArray(this.SearchText1?.ToLower(), true);
                switch (this.SelectSearchType1)
                {

                    // Substring mode over ProductId's text, the lower-cased, trimmed ProductTitle
                    // and the WarehouseProduct codes; a row without a WarehouseProduct skips those
                    // three code checks.
                    case WarehouseProductSearchType.FuzzySearch:
                        foreach (string item in searchTexts)
                        {
                            if (order.ProductId.ToString().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order.ProductTitle?.ToLower()?.Trim()) && order.ProductTitle.ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order?.WarehouseProduct?.ScitemId.ToString()?.ToLower()?.Trim()) && order.WarehouseProduct.ScitemId.ToString().ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order?.WarehouseProduct?.ItemCode?.ToString()?.ToLower()?.Trim()) && order.WarehouseProduct.ItemCode.ToString().ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                            if (!string.IsNullOrWhiteSpace(order?.WarehouseProduct?.WhcbarCode?.ToString()?.ToLower()?.Trim()) && order.WarehouseProduct.WhcbarCode.ToString().ToLower().Trim().Contains(item))
                            {
                                result = true;
                                break;
                            }
                        }
                        break;
                    // ProductId is compared as its text, without lower-casing.
                    case WarehouseProductSearchType.ProductId:
                        result = searchTexts.Contains(order.ProductId.ToString());
                        break;
                    case WarehouseProductSearchType.CommodityName:
                        result = searchTexts.Contains(order.ProductTitle?.ToLower()?.Trim());
                        break;
                    case WarehouseProductSearchType.ScitemId:
                        // Without a WarehouseProduct these exact modes compare against null, and
                        // the row fails.
                        result = searchTexts.Contains(order.WarehouseProduct?.ScitemId.ToString()?.ToLower()?.Trim());
                        break;
                    case WarehouseProductSearchType.ItemCode:
                        result = searchTexts.Contains(order.WarehouseProduct?.ItemCode?.ToString()?.ToLower()?.Trim());
                        break;
                    case WarehouseProductSearchType.WhcbarCode:
                        result = searchTexts.Contains(order.WarehouseProduct?.WhcbarCode?.ToString()?.ToLower()?.Trim());
                        break;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
    }
}
