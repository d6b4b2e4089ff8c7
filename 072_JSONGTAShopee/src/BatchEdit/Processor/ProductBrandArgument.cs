/*
 * Bindable argument for the brand edit: it holds a category id and the brand picked from that
 * category's brand list. Setting SelectedCategoryId starts a background load of the brands through
 * ThreadProxy.Execute, tagged with the id. EndLoadAttribute drops results whose tag no longer
 * matches the current id, so only the latest request updates the list. Replacing BrandList
 * reselects a brand by BrandId. IDataErrorInfo requires both a positive category and a brand.
 * SerializeObject stores the brand as a nested JSON string, which DeserializeObject parses a
 * second time.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 修改品牌参数
    /// </summary>
    public class ProductBrandArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// 选择的类目
        /// </summary>
        private long? _selectedCategoryId;

        /// <summary>
        /// 是否在加载属性
        /// </summary>
        private bool _isLoadAttributeList;

        /// <summary>
        /// 选择的属性
        /// </summary>
        private ProductBrandModel _selectedBrand;

        /// <summary>
        /// 产品属性列表
        /// </summary>
        private ProductBrandModel[] _attributeList;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺配置</param>
        public ProductBrandArgument(OnlineShop currentShop)
        {
            // The shop is required because BeginLoadAttribute builds the category BLL from it.
            if (currentShop == null) { throw new ArgumentNullException("currentShop"); }
            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 选择的类目
        /// </summary>
        public long? SelectedCategoryId
        {
            get
            {
                return this._selectedCategoryId;
            }
            set
            {
                // Only a real change notifies and reloads, so assigning the same id again does not
                // start another request.
                if (this._selectedCategoryId != value)
                {
                    this._selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");
                    this.BeginLoadAttribute();
                }
            }
        }

        /// <summary>
        /// 是否在加载属性
        /// </summary>
        public bool IsLoadAttributeList
        {
            get { return this._isLoadAttributeList; }
            set
            {
                if (this._isLoadAttributeList != value)
                {
                    this._isLoadAttributeList = value;
                    this.OnPropertyChanged("IsLoadAttributeList");
                }
            }
        }

        /// <summary>
        /// 开始加载属性
        /// </summary>
        private void BeginLoadAttribute()
        {
            // For a nullable long this comparison is false when the id is null, so null, 0 and
            // negative ids all clear the list instead of loading.
            if (this.SelectedCategoryId > 0)
            {
                this.IsLoadAttributeList = true;
                // The category id is passed twice: once as the GetBrandList argument and once as
                // the tag that EndLoadAttribute compares with the current selection.
                ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(this.CurrentShop).GetBrandList, this.SelectedCategoryId.Value, false, this.EndLoadAttribute, this.SelectedCategoryId.Value);
            }
            else
            {
                this.IsLoadAttributeList = false;
                // Setting BrandList to null also clears SelectBrand through the BrandList setter.
                this.BrandList = null;
            }
        }

        /// <summary>
        /// 加载属性完成
        /// </summary>
        /// <param name="callbackResult">回调函数参数</param>
        private void EndLoadAttribute(ThreadProxyCallbackResult callbackResult)
        {
            // Stale-result guard. If the user picks category 10 and then 20, the late result for
            // 10 is ignored, and IsLoadAttributeList stays true until the result for 20 arrives.
            if ((long)callbackResult.Tag == this.SelectedCategoryId)
            {
                this.IsLoadAttributeList = false;
                if (callbackResult.HasError)
                {
                    this.BrandList = null;
                    MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                }
                else if ((callbackResult.Result as List<ProductBrandModel>) != null)
                {
                    this.BrandList = (callbackResult.Result as List<ProductBrandModel>).ToArray();
                }
                else
                {
                    this.BrandList = null;
                }
            }
        }

        /// <summary>
        /// 选择的属性
        /// </summary>
        public ProductBrandModel SelectBrand
        {
            get { return this._selectedBrand; }
            set
            {
                if (this._selectedBrand != value)
                {
                    this._selectedBrand = value;
                    this.OnPropertyChanged("SelectBrand");
                }
            }
        }

        /// <summary>
        /// 属性列表
        /// </summary>
        public ProductBrandModel[] BrandList
        {
            get { return this._attributeList; }
            private set
            {
                if (this._attributeList != value)
                {
                    this._attributeList = value;
                    this.OnPropertyChanged("BrandList");
                    // With no brand selected, the first brand in the new list is chosen. With one
                    // selected, the brand with the same BrandId is looked up, or none if the new
                    // list lacks it. A null list clears the selection.
                    if (value != null && SelectBrand == null)
                    {
                        this.SelectBrand = value.FirstOrDefault();
                    }
                    else if (value != null && this.SelectBrand != null)
                    {
                        // Inside the lambda SelectBrand still holds the old brand, because the
                        // assignment happens only after FirstOrDefault returns.
                        this.SelectBrand = value.FirstOrDefault(s => s.BrandId == this.SelectBrand.BrandId);
                    }
                    else
                    {
                        this.SelectBrand = null;
                    }
                }
            }
        }

        /// <summary>
        /// IDataErrorInfo错误信息
        /// </summary>
        public string Error
        {
            get
            {
                // Joins the two field errors, skipping blank ones, so a valid object yields an
                // empty string.
                string[] ss = { this["SelectedCategoryId"], this["SelectBrand"]};
                return string.Join(Environment.NewLine, ss.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// IDataErrorInfo索引器
        /// </summary>
        /// <param name="columnName">列名</param>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        // The negated comparison also catches a null id, since null > 0 is false.
                        if (!(this.SelectedCategoryId > 0)) { return "不能为空"; }
                        break;
                    case "SelectBrand":
                        if (this.SelectBrand == null) { return "不能为空"; }
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            if (this.SelectBrand != null)
            {
                return "修改品牌为：" + this.SelectBrand.OriginalName;
            }
            return string.Empty;
        }

        /// <summary>
        /// 序列化为JSON字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string SerializeObject()
        {
            // The brand is encoded as its own JSON string inside the outer object, so
            // DeserializeObject must read it as a string and parse it again.
            return base.SerializeObject(new { SelectedCategoryId = this.SelectedCategoryId, SelectBrand = JsonConvert.SerializeObject(this.SelectBrand) });
        }

        /// <summary>
        /// 反解JSON字符串
        /// </summary>
        /// <param name="Data">字符串</param>
        public override void DeserializeObject(string Data)
        {
            JObject json = JObject.Parse(Data);
            // The category is set before the brand, which starts a brand reload. When that list
            // arrives, the BrandList setter swaps the deserialized brand for the list entry with
            // the same BrandId.
            this.SelectedCategoryId = json.Value<long>("SelectedCategoryId");
            string brandJson = json.Value<string>("SelectBrand");
            this.SelectBrand = JsonConvert.DeserializeObject<ProductBrandModel>(brandJson);
        }
    }
}
