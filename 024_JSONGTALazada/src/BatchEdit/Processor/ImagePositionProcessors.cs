using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    /// <summary>
    /// Picture lists edited by position (1-based): a product keeps at most 8 main pictures, a SKU 8 pictures.
    /// </summary>
    internal static class ImageList
    {
        public const int MaxCount = 8;

        public static List<string> Insert(IEnumerable<string> images, string uri, int position)
        {
            var list = (images ?? new string[0]).ToList();
            list.Insert(System.Math.Max(0, System.Math.Min(position - 1, list.Count)), uri);
            return list.Take(MaxCount).ToList();
        }

        public static List<string> Replace(IEnumerable<string> images, string uri, int position)
        {
            var list = (images ?? new string[0]).ToList();
            if (position >= 1 && position <= list.Count)
                list[position - 1] = uri;
            return list;
        }

        public static List<string> Move(IEnumerable<string> images, int from, int to)
        {
            var list = (images ?? new string[0]).ToList();
            if (from >= 1 && from <= list.Count && to >= 1 && to <= list.Count)
            {
                var image = list[from - 1];
                list.RemoveAt(from - 1);
                list.Insert(to - 1, image);
            }
            return list;
        }

        /// <summary>The SKUs the colour picked stands for: those whose first attribute has it, or those without attributes for "no colour".</summary>
        public static bool IsChosen(LazadaSkuPrice price, string color)
        {
            if (string.IsNullOrEmpty(color))
                return true;
            return price.SkuAttributes != null && price.SkuAttributes.Any() ? price.SkuAttributes[0].AttrValue == color : color == Lang.NotColor;
        }
    }

    /// <summary>Adds a main picture at the position given.</summary>
    internal class AddMainImageProcessor : ProcessorBase<Dictionary<string, string[]>, AddMainImageProcessor.Info>
    {
        private readonly OnlineShop _currentShop;

        public AddMainImageProcessor(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "添加主图"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddMainImageProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override Dictionary<string, string[]> Process(Dictionary<string, string[]> value, Info argument)
        {
            return value.ToDictionary(p => p.Key, p => ImageList.Insert(p.Value, argument.Uri, argument.Postion).ToArray());
        }

        /// <summary>A picture and its position; SelectColor picks the SKUs for SKU pictures.</summary>
        public class Info : ProcessorConvert, IDataErrorInfo
        {
            public string Uri { get; set; }

            public int Postion { get; set; } = 1;

            public string SelectColor { get; set; }

            public string Error
            {
                get { return this["Uri"]; }
            }

            public string this[string columnName]
            {
                get { return columnName == "Uri" && string.IsNullOrWhiteSpace(Uri) ? "请选择图片" : string.Empty; }
            }

            public override string ToString()
            {
                return string.Format("第{0}张：{1}", Postion, Uri);
            }
        }
    }

    /// <summary>Replaces the main picture at the position given.</summary>
    internal class ReplaceMainImageProcessor : ProcessorBase<Dictionary<string, string[]>, AddMainImageProcessor.Info>
    {
        private readonly OnlineShop _currentShop;

        public ReplaceMainImageProcessor(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "替换主图"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddMainImageProcessor"; }
        }

        protected override AddMainImageProcessor.Info GetArgumentDefault()
        {
            return new AddMainImageProcessor.Info();
        }

        protected override Dictionary<string, string[]> Process(Dictionary<string, string[]> value, AddMainImageProcessor.Info argument)
        {
            return value.ToDictionary(p => p.Key, p => ImageList.Replace(p.Value, argument.Uri, argument.Postion).ToArray());
        }
    }

    /// <summary>Moves a main picture from one position to another.</summary>
    internal class MainImagePositionProcessor : ProcessorBase<Dictionary<string, string[]>, MainImagePositionProcessor.Info>
    {
        public override string Title
        {
            get { return "调整主图位置"; }
        }

        public override string DataTemplateKey
        {
            get { return "ImagePositionProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override Dictionary<string, string[]> Process(Dictionary<string, string[]> value, Info argument)
        {
            return value.ToDictionary(p => p.Key, p => ImageList.Move(p.Value, argument.From, argument.To).ToArray());
        }

        /// <summary>The positions to move from and to; SelectColor picks the SKUs for SKU pictures.</summary>
        public class Info : ProcessorConvert
        {
            public int From { get; set; } = 1;

            public int To { get; set; } = 1;

            public string SelectColor { get; set; }

            public override string ToString()
            {
                return string.Format("第{0}张移到第{1}张", From, To);
            }
        }
    }

    /// <summary>Adds a picture to the SKUs of the colour picked.</summary>
    internal class AddImageProcessor : ProcessorBase<LazadaSkuPrice[], AddImageProcessor.Info>
    {
        public override string Title
        {
            get { return "添加SKU图片"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddImageProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override LazadaSkuPrice[] Process(LazadaSkuPrice[] value, Info argument)
        {
            foreach (var price in value.Where(p => ImageList.IsChosen(p, argument.SelectColor)))
                price.ImageUrls = LazadaProImage.Create(ImageList.Insert(price.ImageUrls?.Select(i => i.ImageUri), argument.Uri, argument.Postion));
            return value;
        }

        public class Info : AddMainImageProcessor.Info
        {
        }
    }

    /// <summary>Moves a picture of the SKUs of the colour picked from one position to another.</summary>
    internal class ImagePositionProcessor : ProcessorBase<LazadaSkuPrice[], MainImagePositionProcessor.Info>
    {
        public override string Title
        {
            get { return "调整SKU图片位置"; }
        }

        public override string DataTemplateKey
        {
            get { return "ImagePositionProcessor"; }
        }

        protected override MainImagePositionProcessor.Info GetArgumentDefault()
        {
            return new MainImagePositionProcessor.Info();
        }

        protected override LazadaSkuPrice[] Process(LazadaSkuPrice[] value, MainImagePositionProcessor.Info argument)
        {
            foreach (var price in value.Where(p => ImageList.IsChosen(p, argument.SelectColor)))
                price.ImageUrls = LazadaProImage.Create(ImageList.Move(price.ImageUrls?.Select(i => i.ImageUri), argument.From, argument.To));
            return value;
        }
    }
}
