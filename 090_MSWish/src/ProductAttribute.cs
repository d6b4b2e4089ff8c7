/*
 * Holds one product attribute's name, flags, help text and value array, raising PropertyChanged
 * whenever a setter receives a different value so bound views can refresh. Copy and Copys build
 * fresh instances from existing ones, and VerifyValues picks a format check from AttrName and
 * returns the shared InputSizeError message from WishLangs when the value fails it, or null
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace MS.Wish {
	/// <summary>
	/// 产品属性
	/// </summary>
	public class ProductAttribute : INotifyPropertyChanged {

		/// <summary>
		/// NonSerialized can only be applied to fields, so the event keeps its own delegate field
		/// with explicit add and remove accessors to keep subscribers out of serialized data.
		/// </summary>
		[NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;

		public event PropertyChangedEventHandler PropertyChanged {
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		protected void OnPropertyChanged(string propertyName) {
			if (_propertyChanged != null) {
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private string _attrName;
		/// <summary>
		/// 主属性
		/// </summary>
		public string AttrName {
			get { return _attrName; }
			set {
				if (_attrName != value) {
					_attrName = value;
					OnPropertyChanged("AttrName");
				}
			}
		}
		private bool _isCustom;
		/// <summary>
		/// 自定义
		/// </summary>
		public bool IsCustom {
			get { return _isCustom; }
			set {
				if (_isCustom != value) {
					_isCustom = value;
					OnPropertyChanged("IsCustom");
				}
			}
		}

		private string _regularValidation;
		/// <summary>
		/// 验证正则表达式
		/// </summary>
		public string RegularValidation {
			get { return _regularValidation; }
			set {
				if (_regularValidation != value) {
					_regularValidation = value;
					OnPropertyChanged("RegularValidation");
				}
			}
		}


		private ProductAttrValue[] _attrValue;

		public ProductAttrValue[] AttrValue {
			get { return _attrValue; }
			set {
				// Arrays are compared by reference, so assigning a different array with the same
				// elements still raises the notification.
				if (_attrValue != value) {
					_attrValue = value;
					OnPropertyChanged("AttrValue");
				}
			}
		}

		private string _helpDescribe;
		/// <summary>
		/// 帮住描述
		/// </summary>
		public string HelpDescribe {
			get { return _helpDescribe; }
			set {
				if (_helpDescribe != value) {
					_helpDescribe = value;
					OnPropertyChanged("HelpDescribe");
				}
			}
		}

		/// <summary>
		/// Null entries are dropped because Copy returns null for them, so the result can be
		/// shorter than the input; a null array itself throws in the foreach.
		/// </summary>
		public static ProductAttribute[] Copys(ProductAttribute[] attrs) {
			var list = new List<ProductAttribute>();
			foreach (var item in attrs) {
				var v = Copy(item);
				if (v != null) {
					list.Add(v);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// 深拷贝
		/// </summary>
		/// <returns></returns>
		public static ProductAttribute Copy(ProductAttribute attr) {
			if (attr != null) {
				// Setting properties in the initializer raises PropertyChanged on the new object,
				// which has no subscribers yet.
				var copy = new ProductAttribute() {
					AttrName = attr.AttrName,
					HelpDescribe = attr.HelpDescribe,
					IsCustom = attr.IsCustom,
					RegularValidation = attr.RegularValidation
				};
				if (attr.AttrValue != null) {
					copy.AttrValue = ProductAttrValue.Copys(attr, attr.AttrValue);
				}
				return copy;
			}
			return null;
		}

		/// <summary>
		/// 验证类型是否可用
		/// </summary>
		/// <param name="attrValue"></param>
		/// <returns></returns>
		public string VerifyValues(string attrValue) {
			// Names are matched exactly and case-sensitively; any other name, including null,
			// passes with null. attrValue must be non-null when a name matches, since each check
			// calls ToLower on it.
			if (AttrName == "Numerical" && !VerifyNumberical(attrValue)) {
				return WishLangs.InputSizeError;
			}
			else if (AttrName == "Area Size" && !VerifyAreaSize(attrValue)) {
				return WishLangs.InputSizeError;
			} else if (AttrName == "Volume Size" && !VerifyVolumeSize(attrValue)) {
				return WishLangs.InputSizeError;
			} else if (AttrName == "Length Size" && !VerifyLengthSize(attrValue)) {
				return WishLangs.InputSizeError;
			} else if (AttrName == "Weight" && !VerifyWeight(attrValue)) {
				return WishLangs.InputSizeError;
			} else if (AttrName == "Voltage" && !VerifyVoltage(attrValue)) {
				return WishLangs.InputSizeError;
			} else if (AttrName == "Numbers" && !VerifyNumberical(attrValue)) {
				return WishLangs.InputSizeError;
			} else if (AttrName == "Shoes" && !VerifyNumberical(attrValue)) {
				return WishLangs.InputSizeError;
			}
			return null;
		}

		private static bool VerifyNumberical(string value) {
			return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)$");
		}

		private static bool VerifyAreaSize(string value) {
			// At least two number groups are needed, each with an optional unit and separator, so
			// "10 x 20" passes while "5" fails.
			return Regex.IsMatch(value.ToLower(), @"^(\s?(\d+\.\d+|\d+)\s*(""|m|cm|inches|in|feet|ft)?\s?(\*|x|by)?){2,}$");
		}

		private static bool VerifyVolumeSize(string value) {
			return Regex.IsMatch(value.ToLower(), @"^(\d+.\d+|\d+)\s*(ml|l|pt|gallons|quarts|cups|pints|fl\.\s?oz\.?)\s?$");
		}

		private static bool VerifyLengthSize(string value) {
			// Accepts a number followed by one unit or a feet-and-inches form, so "5'6"" and "5 ft
			// 6in" both pass.
			return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)\s*('|""|('\s*(\d+\.\d+|\d+)"")|m|cm|mm|inches|ft|feet|((ft|feet)\s*(\d+\.\d+|\d+)in)|('\s*(\d+\.\d+|\d+)in)|((ft|feet)\s*(\d+\.\d+|\d+)""))$");
		}

		private static bool VerifyWeight(string value) {
			// "2 kg" passes, but "2kgs" fails because the unit must end the string.
			return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)\s*(oz|lb|g|kg|pounds|ounces)$");
		}

		private static bool VerifyVoltage(string value) {
			return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)\s*v$");
		}
	}
}
