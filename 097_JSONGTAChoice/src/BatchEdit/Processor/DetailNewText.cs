/*
 * Adds or replaces text in a product's web detail for one locale, with the mode picked by the
 * index given at construction: 1 puts the argument before the existing blocks, 2 puts it after
 * them, and 3 replaces them all. The argument always goes in as a single HTML block. Title and
 * DataTemplateKey follow the same index, and any other index shows as its number.
 */
using JSON.GTA.Ali.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class DetailNewText : DetailMultilingual<string>
    {
        int Index;
        public DetailNewText(int index)
        {
            Index = index;
        }

        public override string Title
        {
            get
            {
                switch (Index)
                {
                    case 1: return "前面添加";
                    case 2: return "后面添加";
                    case 3: return "全部替换";
                    default: return Index.ToString();
                }
            }
        }
        public override string DataTemplateKey
        {
            get
            {
                switch (Index)
                {
                    case 1: return "FrontAddTextProcessor";
                    case 2: return "BehindAddTextProcessor";
                    case 3: return "ReplaceAllTextProcessor";
                    default: return Index.ToString();
                }
            }
        }

        protected override string GetArgumentDefault()
        {
            return "";
        }

        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, string argument)
        {
            switch (Index)
            {
                case 1:
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        // Builds a new list with the text block first. Example: blocks A, B become
                        // text, A, B.
                        var span = (new ProductDetailNew[] { new ProductDetailNewForHtml { Contents = argument } }).ToList();
                        span.AddRange(value);
                        return span;
                    }
                    else
                    {
                        // With nothing to prepend to, the result is just the text block, the same
                        // as mode 3.
                        value = new List<ProductDetailNew>();
                        value.Add(new ProductDetailNewForHtml { Contents = argument });
                        break;
                    }
                case 2:
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        // Appends to the incoming list itself rather than to a copy. Example: A, B
                        // become A, B, text.
                        value.Add(new ProductDetailNewForHtml { Contents = argument });
                        break;
                    }
                    else
                    {
                        value = new List<ProductDetailNew>();
                        value.Add(new ProductDetailNewForHtml { Contents = argument });
                        break;
                    }
                case 3:
                    value = new List<ProductDetailNew>();
                    value.Add(new ProductDetailNewForHtml { Contents = argument });
                    break;
            }
            // For an index outside 1 to 3, the blocks come back unchanged.
            return value;
        }

        protected override KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> value, string argument)
        {
            // Goes through the base Convert, which this class does not override, so only the web
            // detail is changed.
            return Convert(value, argument);
        }
    }
}
