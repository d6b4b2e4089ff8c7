/*
 * Clears the new-style product descriptions for each locale: either both the web and the mobile
 * description, or only the one chosen in EmptyDetailInfo. Process passes the locale pair to the
 * inherited Convert overload. The list overload of Convert finds the entry for the locale and
 * assigns the chosen description the result of the ProductDetailNew-list Convert, which is null,
 * so clearing means setting the description to null. EmptyDetailInfo holds the choice as a string,
 * shows it in ToString and round-trips it through JSON.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class EmptyDetailProcessor : DetailMultilingual<EmptyDetailInfo>
    {
        public override string Title
        {
            get
            {
                return "根据所选条件来清空新版描述";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "EmptyDescribeProcessor";
            }
        }

        protected override EmptyDetailInfo GetArgumentDefault()
        {
            return new EmptyDetailInfo();
        }

        protected override KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> Process(KeyValuePair<System.Collections.ObjectModel.ReadOnlyCollection<DeTailLocale>, Locale> value, EmptyDetailInfo argument)
        {
            return Convert(value, argument);
        }

        public override void Convert(List<DeTailLocale> values, Locale locale, EmptyDetailInfo argument)
        {
            // Nothing changes unless the list passes IsEmptyAndGreaterThanZero and holds an entry
            // whose LocaleType equals the locale; only the first such entry is cleared.
            if (values.IsEmptyAndGreaterThanZero())
            {
                DeTailLocale detail = values.FirstOrDefault((o) => { return o.LocaleType.Equals(locale); });
                if (null!=detail)
                {
                    if (argument.DetailType.Equals("-1"))
                    {
                        detail.WebDetail = Convert(detail.WebDetail, argument);
                        detail.MobileDetail = Convert(detail.MobileDetail, argument);
                    }
                    else
                    {
                        // Any other value is read by Enum.Parse as a DetailType name or number. A
                        // string it cannot read throws ArgumentException. A parsed value other
                        // than WebDetail or MobileDetail matches no case and leaves the entry
                        // unchanged.
                        switch ((DetailType)Enum.Parse(typeof(DetailType), argument.DetailType))
                        {
                            case DetailType.WebDetail:
                                detail.WebDetail = Convert(detail.WebDetail, argument);
                                break;
                            case DetailType.MobileDetail:
                                detail.MobileDetail = Convert(detail.MobileDetail, argument);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for any input, and this null is what the Convert above assigns to the
        /// selected description.
        /// </summary>
        protected override List<ProductDetailNew> Convert(List<ProductDetailNew> value, EmptyDetailInfo argument)
        {
            return null;
        }
    }
    public class EmptyDetailInfo : ProcessorConvert
    {
        /// <summary>
        /// 描述类型，-1则全部清空，默认是-1
        /// </summary>
        public string DetailType
        {
            get { return _detailType; }
            set { if (_detailType != value) { _detailType = value; OnPropertyChanged("DetailType"); } }
        }
        /// <summary>
        /// "-1" means both descriptions; any other value must be a DetailType member name or
        /// number.
        /// </summary>
        string _detailType = "-1";
        public override string ToString()
        {
            // For "-1" the text says all; otherwise the value is parsed as Ali.Entity.DetailType
            // and shown through its display name.
            return string.Format("清空描述的条件为描述的类型:{0}", DetailType == "-1" ? "全部" : DisplayHelper.GetDisplayName((Enum)Enum.Parse(typeof(Ali.Entity.DetailType), DetailType)));
        }

        public override string SerializeObject()
        {
            var state = new { DetailType = DetailType };
            return base.SerializeObject(state);
        }

        public override void DeserializeObject(string Data)
        {
            JObject json = JObject.Parse(Data);
            DetailType = json.Value<string>("DetailType");
        }
    }
}
