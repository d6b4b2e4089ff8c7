/*
 * Handles the add button declared in this resource dictionary's templates. The button's Tag
 * carries the attribute, and its typed InputValue is appended as a new child value. If the input
 * is blank or already present, the attribute gets a message instead and its children stay
 * unchanged.
 */
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// 商品属性控件样式
    /// </summary>
    public partial class ProductAttributeControlDataTemplate : ResourceDictionary
    {
        public ProductAttributeControlDataTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 增加手动输入的属性值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Add_Click(object sender, RoutedEventArgs e)
        {
            var btn = (sender as Button);
            var attr = btn.Tag as ProductAttrNameForSkuSelectOrInput;
            // Copies the current children so a longer list can be built and then wrapped as a new
            // collection.
            var values = new List<ProductAttrValue>(attr?.Children);
            //检测属性值是否为 空 以及 是否已存在
            if (!string.IsNullOrWhiteSpace(attr.InputValue) && attr?.Children?.Contains(c => c.Value.Trim().ToUpper() == attr.InputValue.Trim().ToUpper()) == false)
            {
                attr.Message = string.Empty;
                values.Add(new ProductAttrValue(attr.InputValue.Trim(), true));
                // Children is replaced with a new read-only collection instead of being edited in
                // place.
                attr.Children = new System.Collections.ObjectModel.ReadOnlyCollection<ProductAttrValue>(values);
                return;
            }
            if (!string.IsNullOrWhiteSpace(attr.InputValue))
            {
                attr.Message = "已存在相同的（" + attr.InputValue + "）,请不要重复添加！";
            }
            else
            {
                attr.Message = "不能添加空值";
            }
        }
    }
}
