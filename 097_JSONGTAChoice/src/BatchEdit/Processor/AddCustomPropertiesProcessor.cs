/*
 * Inserts one custom name/value property into a product's property list at a chosen zero-based
 * position, as a batch-edit step. Process copies the incoming read-only list, builds the new
 * property from the Info settings and returns a new read-only list, leaving the input untouched.
 * Info carries the settings with change notification and validates them through IDataErrorInfo for
 * binding. It also gives a display summary via ToString and round-trips Name, Value and Position
 * through JSON.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class AddCustomPropertiesProcessor : ProcessorBase<ReadOnlyCollection<AliProductCustomProperty>, AddCustomPropertiesProcessor.Info>
    {
        public override string Title
        {
            get { return "在指定位置添加属性"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddCustomPropertiesProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override ReadOnlyCollection<AliProductCustomProperty> Process(ReadOnlyCollection<AliProductCustomProperty> value, Info argument)
        {
            Info info = argument;
            // With no settings the input is returned as is, including a null list.
            if (info != null)
            {
                List<AliProductCustomProperty> customproperties = new List<AliProductCustomProperty>();
                // A null incoming list is treated as empty, so the new property becomes the only
                // entry.
                if (value != null) customproperties.AddRange(value);
                AliProductCustomProperty item = new AliProductCustomProperty();
                item.Name = info.Name;
                item.Value = info.Value;
                // Position is a zero-based index, used only while it lies inside the list. With 12
                // properties and the default of 9, the new one is inserted as the tenth; with 3
                // properties it is appended as the fourth.
                if (customproperties.Count > info.Position)
                {
                    customproperties.Insert(info.Position, item);
                }
                else
                {
                    customproperties.Add(item);
                }
                return new ReadOnlyCollection<AliProductCustomProperty>(customproperties);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Edit settings for this step. Each setter raises OnPropertyChanged only when the value
        /// actually changes, so repeated equal assignments send no notification.
        /// </summary>
        public class Info : ProcessorConvert, System.ComponentModel.IDataErrorInfo
        {
            #region Name 

            /// <summary>
            /// 属性名称 
            /// </summary>
            private string _name;

            /// <summary>
            /// 属性名称 
            /// </summary>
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

            #endregion

            #region Value

            /// <summary>
            /// 属性值
            /// </summary>
            private string _value;

            /// <summary>
            /// 属性值
            /// </summary>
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

            #endregion

            #region Position

            /// <summary>
            /// 位置
            /// </summary>
            private int _position = 9;

            /// <summary>
            /// 位置
            /// </summary>
            public int Position
            {
                get { return _position; }
                set
                {
                    if (_position != value)
                    {
                        _position = value;
                        OnPropertyChanged("Position");
                    }
                }
            }

            #endregion

            #region IDataErrorInfo 成员

            public string Error
            {
                get
                {
                    // Only Name and Value are checked; Position has no rule. Empty messages are
                    // dropped and the rest joined with CRLF, so a blank Name and Value give two
                    // lines and valid input gives an empty string.
                    List<string> errors = new List<string>();
                    errors.Add(this["Name"]);
                    errors.Add(this["Value"]);

                    errors.RemoveAll((item) =>
                    {
                        return item == string.Empty;
                    });

                    if (errors.Count > 0)
                    {
                        return string.Join("\r\n", errors);
                    }
                    return string.Empty;
                }
            }

            public string this[string columnName]
            {
                get
                {
                    // Name and Value each fail when null, empty or whitespace; any other column
                    // name is reported valid.
                    if (columnName == "Name")
                    {
                        if (string.IsNullOrWhiteSpace(Name))
                        {
                            return "不能为空";
                        }
                    }
                    else if (columnName == "Value")
                    {
                        if (string.IsNullOrWhiteSpace(Value))
                        {
                            return "不能为空";
                        }
                    }
                    return string.Empty;
                }
            }
            #endregion

            public override string ToString()
            {
                // The &quot; entities are written literally into this display text.
                return string.Format("在第{0}位置上添加，属性名：&quot;{1}&quot;；属性值：&quot;{2}&quot;。", Position, Name, Value);
            }

            public override string SerializeObject()
            {
                // The property names of this anonymous object become the JSON keys, which
                // DeserializeObject reads back with the same spelling.
                var content = new
                {
                    Name,
                    Value,
                    Position
                };
                return base.SerializeObject(content);
            }

            public override void DeserializeObject(string Data)
            {
                // The values are assigned through the setters, so deserializing also raises change
                // notifications for any value that differs.
                Newtonsoft.Json.Linq.JObject jobj = Newtonsoft.Json.Linq.JObject.Parse(Data);
                Name = jobj.Value<string>("Name");
                Value = jobj.Value<string>("Value");
                Position = jobj.Value<int>("Position");
            }
        }
    }
}
