using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopify.Views
{
    /// <summary>
    /// An option of the variants as the SKU generator shows it: its name, its placeholder name and its values.
    /// </summary>
    public class DisplaySkuModel
    {
        public string Names { get; set; }

        public string SerialNames { get; set; }

        public DisplaySkuModelValue[] Values { get; set; }
    }

    public class DisplaySkuModelValue
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// The SKU pattern dialog: "[option]" stands for the variant's value of that option, "[start,digits]" for a running number.
    /// </summary>
    public class GenerateSku : InputWindowBase
    {
        private readonly DisplaySkuModel[] _models;
        private readonly Action<string, ReadOnlyCollection<DisplaySkuModel>, int, string> _convert;
        private readonly TextBox _format;

        public GenerateSku(DisplaySkuModel[] models, Action<string, ReadOnlyCollection<DisplaySkuModel>, int, string> convert)
            : base("生成SKU")
        {
            _models = models;
            _convert = convert;
            var placeholders = string.Join("-", models.Select(m => "[" + m.SerialNames + "]"));
            _format = AddTextBox("SKU格式（[选项]为选项值，[起始,位数]为自增编号）", placeholders + "-[1,4]", false);
            AddButtons();
        }

        protected override bool Accept()
        {
            var counter = Regex.Match(_format.Text, @"\[(\d+),(\d+)\]");
            int start = counter.Success ? int.Parse(counter.Groups[1].Value) : 1;
            string format = counter.Success ? new string('0', int.Parse(counter.Groups[2].Value)) : "0";
            _convert(_format.Text, new ReadOnlyCollection<DisplaySkuModel>(_models), start, format);
            return true;
        }
    }
}
