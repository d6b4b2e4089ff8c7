using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData.Controls
{
    /// <summary>
    /// A link beside a target SKU attribute that lets the user pick which captured SKU property fills it: the
    /// captured product's SKU properties (CaptureMapping, else the CaptureMappingInfo of the nearest enclosing
    /// element's Product or SkuProduct) are offered in a menu; the chosen one's name and values are kept in
    /// SourceAttrName and SourceValues and CaptureSkuMappingWindowShowDialog is raised.
    /// </summary>
    public class SkuCongruentRelationship : ContentControl
    {
        public static readonly DependencyProperty CaptureMappingProperty = DependencyProperty.Register("CaptureMapping", typeof(MappingModel), typeof(SkuCongruentRelationship));
        public static readonly DependencyProperty TargeAttrNameProperty = DependencyProperty.Register("TargeAttrName", typeof(string), typeof(SkuCongruentRelationship));

        public SkuCongruentRelationship()
        {
            var link = new Hyperlink(new Run("对应采集属性"));
            link.Click += (s, e) => ShowSourceProperties();
            Content = new TextBlock(link) { VerticalAlignment = VerticalAlignment.Center };
        }

        public event EventHandler CaptureSkuMappingWindowShowDialog;

        public MappingModel CaptureMapping
        {
            get { return (MappingModel)GetValue(CaptureMappingProperty); }
            set { SetValue(CaptureMappingProperty, value); }
        }

        public string TargeAttrName
        {
            get { return (string)GetValue(TargeAttrNameProperty); }
            set { SetValue(TargeAttrNameProperty, value); }
        }

        public string SourceAttrName { get; private set; }

        public List<string> SourceValues { get; private set; } = new List<string>();

        private void ShowSourceProperties()
        {
            var properties = (CaptureMapping ?? FindMapping())?.SourceProductInfo?.FilterSkuPropertys ?? new ProductProperty[0];
            var menu = new ContextMenu { PlacementTarget = this };
            foreach (var property in properties.Where(p => !string.IsNullOrWhiteSpace(p.PropertyName)))
            {
                var item = new MenuItem { Header = property.PropertyName };
                item.Click += (s, e) => Select(property);
                menu.Items.Add(item);
            }
            if (menu.Items.Count == 0)
                menu.Items.Add(new MenuItem { Header = "没有采集的规格属性", IsEnabled = false });
            menu.IsOpen = true;
        }

        /// <summary>
        /// Keeps the chosen captured property's name and its values (comma separated in the capture).
        /// </summary>
        public void Select(ProductProperty property)
        {
            SourceAttrName = property.PropertyName;
            SourceValues = (property.PropertyValueName ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
            CaptureSkuMappingWindowShowDialog?.Invoke(this, EventArgs.Empty);
        }

        private MappingModel FindMapping()
        {
            for (DependencyObject element = this; element != null; element = VisualTreeHelper.GetParent(element))
            {
                foreach (var name in new[] { "Product", "SkuProduct" })
                {
                    var product = element.GetType().GetProperty(name)?.GetValue(element);
                    if (product?.GetType().GetProperty("CaptureMappingInfo")?.GetValue(product) is MappingModel mapping)
                        return mapping;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The same link as placed in the platform parts' SKU attribute controls.
    /// </summary>
    public class CaptureMappingSkuMultipleControl : SkuCongruentRelationship
    {
    }
}
