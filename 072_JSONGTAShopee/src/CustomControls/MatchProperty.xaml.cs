/*
 * Declares three list-valued dependency properties, one of shopee variation attributes and two of
 * attribute options, so that lists can be bound to this control from outside. No metadata or
 * change callbacks are registered, so setting a list only stores it; any matching has to happen in
 * whatever binds to these values.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Views;

namespace JSON.GTA.Shopee.CustomControls
{
	/// <summary>
	/// MatchProperty.xaml 的交互逻辑
	/// </summary>
	public partial class MatchProperty
	{
		/// <summary>
		/// Registered without PropertyMetadata, so the default value is null and nothing runs when
		/// a new list is assigned.
		/// </summary>
		public static readonly
			 DependencyProperty PropertyOptionsProperty =
			 DependencyProperty.Register("PropertyOptions",
			 typeof(List<ShopeeVariationAttr>),
			 typeof(MatchProperty)
			  );

		public static readonly
	DependencyProperty ValueOptionsProperty =
	DependencyProperty.Register("ValueOptions",
	typeof(List<AttributeOption>),
	typeof(MatchProperty));

		public static readonly
			 DependencyProperty AttributeOptionsProperty =
			 DependencyProperty.Register("AttributeOptions",
			 typeof(List<AttributeOption>),
			 typeof(MatchProperty)
			);

		public MatchProperty()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 商品属性列表，用于匹配系统选项
		/// </summary>
		public List<ShopeeVariationAttr> PropertyOptions
		{
			get
			{
				// The cast returns null until a list is set or bound.
				return (List<ShopeeVariationAttr>)GetValue(PropertyOptionsProperty);
			}
			set
			{
				SetValue(PropertyOptionsProperty, value);
			}
		}

		/// <summary>
		/// 商品属性值列表，用于匹配系统选项
		/// </summary>
		public List<AttributeOption> ValueOptions
		{
			get
			{
				return (List<AttributeOption>)GetValue(ValueOptionsProperty);
			}
			set
			{
				SetValue(ValueOptionsProperty, value);
			}
		}

		/// <summary>
		/// 规格属性列表，用于匹配系统选项
		/// </summary>
		public List<AttributeOption> AttributeOptions
		{
			get
			{
				return (List<AttributeOption>)GetValue(AttributeOptionsProperty);
			}
			set
			{
				SetValue(AttributeOptionsProperty, value);
			}
		}
	}
}
