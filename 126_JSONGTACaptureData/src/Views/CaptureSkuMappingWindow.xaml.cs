using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Entity.CaptureMapping;

namespace JSON.GTA.CaptureData.Views
{
    /// <summary>
    /// Matches the captured SKU properties onto the target SKU attributes: for each target attribute a captured
    /// property, and for each of its values a target value (Datas, read by the caller once confirmed).
    /// </summary>
    public partial class CaptureSkuMappingWindow : BaseWindow
    {
        public CaptureSkuMappingWindow(CaptureSkuMapping[] mappings, MappingModel captureMapping)
        {
            InitializeComponent();
            var sourceProperties = captureMapping?.SourceProductInfo?.FilterSkuPropertys ?? new global::GTA.Collect.Model.CollectBox.ProductProperty[0];
            Datas = mappings.Select(m => new CaptureSkuMappingData(m, sourceProperties, captureMapping?.CaptureSkuMappings?.FirstOrDefault(s => s.TargeAttrName == m.TargeAttrName)?.SourceAttrName)).ToArray();
            mappingList.ItemsSource = Datas;
        }

        public CaptureSkuMappingData[] Datas { get; }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
