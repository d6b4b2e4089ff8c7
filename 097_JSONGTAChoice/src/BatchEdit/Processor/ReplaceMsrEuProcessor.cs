/*
 * Swaps a product's EU responsible person for another one, but only for products in a chosen
 * category that currently have a chosen source person. Process compares the category and the
 * current person against the argument and, on a match, copies the new id and name. The nested Info
 * class carries those four values, validates the category and the source through IDataErrorInfo,
 * and round-trips them as flat JSON.
 */
using System;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ReplaceMsrEuProcessor : ProcessorBase<ChoiceProductInfo,ReplaceMsrEuProcessor.Info>
    {
        public ReplaceMsrEuProcessor(OnlineShop currentShop)
        {
            // A null shop is rejected at construction with ArgumentNullException.
            if (currentShop == null) throw new ArgumentNullException(nameof(currentShop));
            CurrentShop = currentShop;
        }

        public override string Title
        {
            get { return "替换指定欧盟责任人"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "ReplaceMsrEuProcessor";
            }
        }

        public OnlineShop CurrentShop { get; private set; }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }


        protected override ChoiceProductInfo Process(ChoiceProductInfo value, Info argument)
        {
            // Both conditions must hold. With CategoryId 100 and source "A", a product in category
            // 100 with "A" gets the new id and name, while one in category 200 or with "B" is
            // returned unchanged. The id comparison is ordinal string equality, so ids that differ
            // only in case do not match.
            if(value.CategoryId == argument.CategoryId&&value.MsrEuId==argument.SourceMsrEuId)
            {
                value.MsrEuId = argument.MsrEuId;
                value.MsrEuName = argument.MsrEuName;
            }
            return value;
        }

        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private long _categoryId;

            public long CategoryId
            {
                get { return _categoryId; }
                set
                {
                    if (_categoryId != value)
                    {
                        _categoryId = value;
                        OnPropertyChanged(nameof(CategoryId));
                    }
                }
            }

            private string _msrEuId;
            public string MsrEuId
            {
                get { return _msrEuId; }
                set
                {
                    if (_msrEuId != value)
                    {
                        _msrEuId = value;
                        OnPropertyChanged(nameof(MsrEuId));
                    }
                }
            }

            private string _msrEuName;
            public string MsrEuName
            {
                get { return _msrEuName; }
                set
                {
                    if (_msrEuName != value)
                    {
                        _msrEuName = value;
                        OnPropertyChanged(nameof(MsrEuName));
                    }
                }
            }


            private string _sourceMsrEuId;
            public string SourceMsrEuId
            {
                get { return _sourceMsrEuId; }
                set
                {
                    if (_sourceMsrEuId != value)
                    {
                        _sourceMsrEuId = value;
                        OnPropertyChanged(nameof(SourceMsrEuId));
                    }
                }
            }

            public string Error
            {
                get
                {
                    string[] arr = new string[] { this[nameof(CategoryId)], this[nameof(SourceMsrEuId)] };
                    // Joins the failing messages, one per line; an empty result means no rule
                    // failed.
                    return string.Join(Environment.NewLine, arr.Where(e => !string.IsNullOrEmpty(e)));
                }
            }

            /// <summary>
            /// Only CategoryId (must be positive) and SourceMsrEuId (must not be blank) have rules.
            /// The new id and name are not checked, so an empty target passes validation.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case nameof(CategoryId):
                            if (this.CategoryId <= 0) return "请先选择类目";
                            break;
                        case nameof(SourceMsrEuId):
                            if (string.IsNullOrWhiteSpace(this.SourceMsrEuId)) return "请选择要替换的责任人";
                            break;
                    }
                    return string.Empty;
                }
            }


            public override string ToString()
            {
                // Shows only the target name; an unset name renders as empty text.
                return $"将欧盟责任人替换为“{this.MsrEuName}”";
            }
            public override string SerializeObject()
            {
                // Stores the four values as plain top-level fields. DeserializeObject reads back
                // the same key names, so renaming a key on one side breaks loading.
                return base.SerializeObject(new { CategoryId = this.CategoryId, MsrEuId = this.MsrEuId, MsrEuName = this.MsrEuName, SourceMsrEuId = this.SourceMsrEuId });
            }

            public override void DeserializeObject(string Data)
            {
                var jo = Newtonsoft.Json.Linq.JObject.Parse(Data);
                // Values are assigned through the properties, so each changed value raises its
                // change notification.
                this.CategoryId = jo.Value<long>("CategoryId");
                this.MsrEuName = jo.Value<string>("MsrEuName");
                this.MsrEuId = jo.Value<string>("MsrEuId");
                this.SourceMsrEuId = jo.Value<string>("SourceMsrEuId");
            }
        }
    }
}
