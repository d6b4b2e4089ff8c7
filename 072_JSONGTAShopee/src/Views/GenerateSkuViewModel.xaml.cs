/*
 * Builds SKU codes for product variations from a template. The constructor turns the variation
 * attributes into deduplicated option lists exposed as Myclass, then loads the last saved template
 * from the shop's MerchantCodeTemplate.txt. Each later change to BuildFormat is written back to
 * that file. OK fills every variation's Sku by putting option values, the main SKU code and a
 * zero-padded running number into the template. GrowId reads the counter's start and width from
 * the template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.Views
{
    class GenerateSkuViewModel : INotifyPropertyChanged
    {
        private ReadOnlyCollection<ShopeeVariationAttr> variationAttrs;

        private ReadOnlyCollection<ShopeeVariation> variations;

        private string mainSkuCode;

		#region INotifyPropertyChanged
		[NonSerialized()]
        PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
		#endregion

		#region "处理状态"
		private bool _isWaiting;
		private string _waitMessage;
		public bool IsWaiting
		{
			get { return _isWaiting; }
			set
			{
				if (_isWaiting != value)
				{
					_isWaiting = value;
					OnPropertyChanged("IsWaiting");
				}
			}
		}
		public string WaitMessage
		{
			get { return _waitMessage; }
			set
			{
				if (_waitMessage != value)
				{
					_waitMessage = value;
					OnPropertyChanged("WaitMessage");
				}
			}
		}
		#endregion

		#region Myclass
		private ReadOnlyCollection<MyClass> _myclass;
        public ReadOnlyCollection<MyClass> Myclass
        {
            get { return _myclass; }
            set
            {
                if (_myclass != value)
                {
                    _myclass = value;
                    OnPropertyChanged("Myclass");
                }
            }
        }
        #endregion
        #region BuildFormat
        private string _buildFormat;
        public string BuildFormat
        {
            get { return _buildFormat; }
            set
            {
                if (_buildFormat != value)
                {
                    _buildFormat = value;
                    OnPropertyChanged("BuildFormat");
                    // Each accepted change is saved at once, so the template is kept across
                    // sessions for the current shop.
                    File.WriteAllText(AppContext.CurrentShop.GetShopDBPath(true) + "MerchantCodeTemplate.txt", BuildFormat);
                }
            }
        }
        #endregion
        public GenerateSkuViewModel(ReadOnlyCollection<ShopeeVariation> variations, ReadOnlyCollection<ShopeeVariationAttr> variationAttrs, string mainSkuCode)
        {
            this.mainSkuCode = mainSkuCode;
            this.variations = variations;
            this.variationAttrs = variationAttrs;
            conversionMyClass(variationAttrs);
            string tempdir = AppContext.CurrentShop.GetShopDBPath(true) + "MerchantCodeTemplate.txt";
            if (File.Exists(tempdir))
            {
                // Sets the backing field instead of the property, so loading neither rewrites the
                // file nor raises a change notification.
                this._buildFormat = File.ReadAllText(tempdir);
            }
        }

        /// <summary>
        /// 转换 Variation中的变体字段属性，返回Myclass
        /// </summary>
        public void conversionMyClass(ReadOnlyCollection<ShopeeVariationAttr> variationAttrs)
        {
            var attrs = new List<MyClass>();
            if (variationAttrs.IsEmptyAndGreaterThanZero())
                foreach (var item in variationAttrs)
                {
                    var attr = new MyClass();
                    attr.Names = item.Name;
                    var options = new List<MyClasss>();

                    foreach (var value in item.Values)
                    {
                        // Keeps one option per distinct value text. Name and Value are both that
                        // text, so OK's lookup by Name returns the same string.
                        if (options.FirstOrDefault(o => o.Value == value.Value) == null)
                            options.Add(new MyClasss
                            {
                                Name = value.Value,
                                Value = value.Value
                            });
                    }
                    attr.Values = options?.ToArray();
                    attrs.Add(attr);
                }
            // With no attributes, Myclass keeps its previous value rather than becoming an empty
            // collection.
            if (attrs.Count() > 0)
                Myclass = new ReadOnlyCollection<MyClass>(attrs);
        }

        public void OK()
        {
            var allValues = new List<MyClasss>();
            if (Myclass.IsEmptyAndGreaterThanZero())
                foreach (var item in Myclass)
                {
                    allValues.AddRange(item.Values);
                }
            int start;
            string format;
            // Runs once before the loop, so the counter continues across all variations in their
            // list order.
            GrowId(BuildFormat, out start, out format);
            foreach (var item in variations)
            {
                if (!string.IsNullOrWhiteSpace(BuildFormat))
                {
                    string sku = BuildFormat;
					// If no option matches, the lookup yields null and string.Replace removes the
					// placeholder.
					sku = sku.Replace("[规格一]", allValues.FirstOrDefault(o => o.Name == item.VariationValue1)?.Value);
                    sku = sku.Replace("[规格二]", allValues.FirstOrDefault(o => o.Name == item.VariationValue2)?.Value);
                    sku = sku.Replace("[主商品规格货号]", mainSkuCode);
                    start++;
                    // Example: template "[主商品规格货号]-[规格一]-[1,3]", main code "A", value "Red".
                    // GrowId gives start 1 and format "000", so the first variation gets
                    // "A-Red-001" and the next gets "...-002". Every "[n,n]" token gets the same
                    // number.
                    sku = Regex.Replace(sku, @"\[\d+,\d+\]", String.Format("{0:" + format + "}", start - 1));
                    // Removes leftover bracketed tokens that contain no '-', such as unknown
                    // placeholders, then strips all spaces.
                    item.Sku= Regex.Replace(sku, @"\[[^\]-]+\]", "").Replace(" ", "");
                }
            }
        }
        /// <summary>
        /// Takes only the first "[start,width]" token. With none, or with a blank template, start
        /// is 0 and the width is one digit.
        /// </summary>
        private void GrowId(string sku, out int start, out string format)
        {
            start = 0;
            int length = 0;
            if (!string.IsNullOrWhiteSpace(sku))
            {
                Match strmatch = Regex.Match(sku, @"\[\d+,\d+\]");
                if (strmatch != null)
                {
                    MatchCollection mat = Regex.Matches(strmatch.ToString(), @"\d+");
                    if (mat != null && mat.Count == 2)
                    {
                        int.TryParse(mat[0].ToString(), out start);
                        int.TryParse(mat[1].ToString(), out length);
                    }
                }
            }
            format = "0";
            // Adds one zero per extra digit, so width 3 gives "000". Widths 0 and 1 both give "0".
            for (int i = 1; i < length; i++)
            {
                format = string.Format(format + "{0}", "0");
            }
        }
    }
}
