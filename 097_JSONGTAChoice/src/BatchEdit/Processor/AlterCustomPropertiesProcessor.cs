/*
 * Batch-edit step that finds a product custom property by exact name and overwrites its value.
 * Process copies the incoming read-only collection into a list, changes at most one entry and
 * wraps the list again. The nested Info class holds the name and value the user enters, requires
 * both, describes itself for display and serializes both fields.
 */
using JSON.GTA.Ali.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class AlterCustomPropertiesProcessor : BatchEditBase.ProcessorBase<ReadOnlyCollection<AliProductCustomProperty>, AlterCustomPropertiesProcessor.Info>
    {
        public override string Title
        {
            get { return "根据属性名修改值"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AlterCustomPropertiesProcessor";
            }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        /// <summary>
        /// A null collection gives null back. When no property has the name, the result is a new
        /// collection holding the same entries, unchanged.
        /// </summary>
        protected override ReadOnlyCollection<AliProductCustomProperty> Process(ReadOnlyCollection<AliProductCustomProperty> value, Info argument)
        {
            var info = argument;
            var listValue = value != null ? value.ToList() : null;
            if (listValue != null)
            {
                // Matching uses string equality, so it is case-sensitive, and only the first match
                // is changed: with two entries named "Color", the second keeps its old value.
                var item = listValue.FirstOrDefault(p => p.Name == info.Name);
                if (item != null)
                {
                    item.Value = info.Value;
                }
            }
            return listValue != null ? new ReadOnlyCollection<AliProductCustomProperty>(listValue) : null;
        }

        /// <summary>
        /// Argument edited by the user; each setter raises PropertyChanged only when the value
        /// really changes, so assigning the same text again sends no notification.
        /// </summary>
        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private string _name;
            private string _value;

            public string Name
            {
                get { return _name; }
                set
                {
                    if (_name != value)
                    {
                        _name = value;
                        OnPropertyChanged("Name");
                    }
                }
            }

            public string Value
            {
                get { return _value; }
                set
                {
                    if (_value != value)
                    {
                        _value = value;
                        OnPropertyChanged("Value");
                    }
                }
            }

            /// <summary>
            /// Collects the indexer messages for both fields, drops the empty ones and joins the
            /// rest with newlines; an empty Name and Value give two lines, while a valid pair gives
            /// an empty string.
            /// </summary>
            public string Error
            {
                get
                {
                    var lstError = new List<string>();
                    lstError.Add(this["Name"]);
                    lstError.Add(this["Value"]);
                    lstError.RemoveAll(item => item == string.Empty);
                    if (lstError.Count > 0)
                    {
                        return string.Join(Environment.NewLine, lstError);
                    }
                    return string.Empty;
                }
            }

            /// <summary>
            /// Both fields are required: null, empty or whitespace-only text returns the message,
            /// and any other column name passes.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Name":
                            if (string.IsNullOrWhiteSpace(this.Name))
                            {
                                return "不能为空";
                            }
                            break;
                        case "Value":
                            if (string.IsNullOrWhiteSpace(this.Value))
                            {
                                return "不能为空";
                            }
                            break;
                    }
                    return string.Empty;
                }
            }

            public override string ToString()
            {
                return string.Format("属性名：“{0}”；属性值：“{1}”", this.Name, this.Value);
            }

            /// <summary>
            /// Only Name and Value go to the base serializer, as an anonymous object with exactly
            /// those two property names.
            /// </summary>
            public override string SerializeObject()
            {
                return base.SerializeObject(new { Name, Value });
            }
        }
    }
}
