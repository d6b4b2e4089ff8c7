/*
 * Batch-edit step that sets the EU responsible person, as an id and a name, on every product in
 * one chosen category. Process compares each product's category with the argument and copies both
 * fields only on a match, passing other products through unchanged. The nested Info class carries
 * the category and the person, requires a positive category, and round-trips its three fields as
 * JSON.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class AlterMsrEuProcessor : BatchEditBase.ProcessorBase<ChoiceProductInfo, AlterMsrEuProcessor.Info>
    {
        /// <summary>
        /// The shop is required, so a null shop throws here at construction.
        /// </summary>
        public AlterMsrEuProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this.CurrentShop = currentShop;
        }

        public override string Title
        {
            get { return "修改全部欧盟责任人"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AlterMsrEuProcessor";
            }
        }
        public OnlineShop CurrentShop
        {
            get;
            private set;
        }
        protected override Info GetArgumentDefault()
        {
            return new Info();
        }
        /// <summary>
        /// The same product object is returned whether or not it changed; with argument category
        /// 42, a product in category 42 gets the new id and name while one in category 7 keeps its
        /// old ones.
        /// </summary>
        protected override ChoiceProductInfo Process(ChoiceProductInfo value, Info argument)
        {
            if (value.CategoryId == argument.CategoryId)
            {
                value.MsrEuId = argument.MsrEuId;
                value.MsrEuName = argument.MsrEuName;
            }
            return value;
        }

        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private long _categoryId;
            private string _msrEuId;
            private string _msrEuName;

            public long CategoryId
            {
                get { return _categoryId; }
                set
                {
                    if (_categoryId != value)
                    {
                        _categoryId = value;
                        OnPropertyChanged("CategoryId");
                    }
                }
            }

            public string MsrEuId
            {
                get { return _msrEuId; }
                set
                {
                    if (_msrEuId != value)
                    {
                        _msrEuId = value;
                        OnPropertyChanged("MsrEuId");
                    }
                }
            }

            public string MsrEuName
            {
                get { return _msrEuName; }
                set
                {
                    if (_msrEuName != value)
                    {
                        _msrEuName = value;
                        OnPropertyChanged("MsrEuName");
                    }
                }
            }

            /// <summary>
            /// Only CategoryId is validated, so an empty person id or name still counts as valid.
            /// </summary>
            public string Error
            {
                get
                {
                    var errors = new string[] { this["CategoryId"] };
                    return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrEmpty(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    // Zero is the unset default of a long, so any value of zero or below means no
                    // category has been chosen yet.
                    if (columnName == "CategoryId" && this.CategoryId <= 0)
                    {
                        return "请先选择类目";
                    }
                    return string.Empty;
                }
            }

            public override string ToString()
            {
                return string.Format("将所有类目ID为“{0}”产品的欧盟责任人修改为“{1}”", this.CategoryId, this.MsrEuName);
            }
            /// <summary>
            /// The key names written here must match the ones read back in DeserializeObject.
            /// </summary>
            public override string SerializeObject()
            {
                return base.SerializeObject(new { this.CategoryId, this.MsrEuId, this.MsrEuName });
            }
            /// <summary>
            /// Parses the JSON written by SerializeObject and assigns through the property setters,
            /// so bound views get a change notification for every field whose value differs.
            /// </summary>
            public override void DeserializeObject(string Data)
            {
                var json = JObject.Parse(Data);
                this.CategoryId = json.Value<long>("CategoryId");
                this.MsrEuName = json.Value<string>("MsrEuName");
                this.MsrEuId = json.Value<string>("MsrEuId");
            }
        }
    }
}
