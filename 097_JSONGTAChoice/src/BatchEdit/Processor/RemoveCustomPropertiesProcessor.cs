/*
 * Removes custom properties from a product's read-only custom property collection. The
 * ArgumentInfo either removes all of them (IsAll) or names one property by AttrName. ArgumentInfo
 * validates that a name is given unless IsAll is set, and it saves and restores both settings as
 * JSON.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class RemoveCustomPropertiesProcessor:BatchEditBase.ProcessorBase<ReadOnlyCollection<AliProductCustomProperty>,RemoveCustomPropertiesProcessor.ArgumentInfo>
    {
        #region Overrides of ProcessorDefinition

        public override string Title
        {
            get { return "移除自定义属性"; }
        }

        public override string DataTemplateKey
        {
            get { return "RemoveCustomPropertiesProcessor"; }
        }

        protected override ArgumentInfo GetArgumentDefault()
        {
            #region 0


            return new ArgumentInfo();

            #endregion
        }
        protected override ReadOnlyCollection<AliProductCustomProperty> Process(ReadOnlyCollection<AliProductCustomProperty> value, ArgumentInfo argument)
        {
            // IsAll wins over AttrName, and returning null clears the whole collection.
            if (argument.IsAll)
                return null;
            if (value != null)
            {
                // Names are matched with ordinal equality, and only the first property with that
                // name is removed.
                var item = value.FirstOrDefault(b => b.Name == argument.AttrName);
                if (item != null)
                {
                    // Works on a copy, so the caller's collection is not changed. A new read-only
                    // wrapper is returned only when something was removed.
                    var remaining=new System.Collections.Generic.List<AliProductCustomProperty>(value);
                    remaining.Remove(item);
                    return new ReadOnlyCollection<AliProductCustomProperty>(remaining);
                }
            }
            // A null collection, or one with no matching name, is returned as it is.
            return value;
        }

        #endregion

        #region Nested type: ArgumentInfo

        public class ArgumentInfo:ProcessorConvert,IDataErrorInfo
        {
            private string _attrName;

            private bool _isAll;

            public bool IsAll
            {
                get { return _isAll; }
                set
                {
                    if (_isAll != value)
                    {
                        _isAll = value;
                        OnPropertyChanged("IsAll");
                        // The AttrName error depends on IsAll, so AttrName is also raised to make
                        // bound validation check the name again.
                        OnPropertyChanged("AttrName");
                    }
                }
            }

            public string AttrName
            {
                get { return _attrName; }
                set
                {
                    if (_attrName != value)
                    {
                        _attrName = value;
                        OnPropertyChanged("AttrName");
                    }
                }
            }
            #region IDataErrorInfo成员

            public string Error
            {
                get
                {
                    
                    // Goes through the same indexer as the AttrName check, so the object-level
                    // error equals the AttrName error.
                    return  ((IDataErrorInfo)this)["AttrName"];
                }
            }

            public string this[string columnName]
            {
                get
                {
                    // Once IsAll is set, an empty name is allowed.
                    if (!IsAll)
                    {
                        if (columnName == "AttrName" && string.IsNullOrEmpty(AttrName))
                            return "属性名不能为空";
                    }
                    return string.Empty;
                }
            }
            #endregion

            #region Overrides of Object

            public override string ToString()
            {
                if(IsAll)
                    return "移除全部自定义属性";
                return String.Format("移除所有属性名为&quot;{0}&quot;的属性",AttrName);
            }
            #endregion

            /// <summary>
            /// The key names here must match those read in DeserializeObject.
            /// </summary>
            public override string SerializeObject()
            {
                return base.SerializeObject(new
                    {
                        IsAll,
                        AttrName,
                    });
            }

            public override void DeserializeObject(string Data)
            {
                JObject json;
                json = JObject.Parse(Data);
                IsAll = json.Value<bool>("IsAll");
                AttrName=json.Value<string>("AttrName");
            }
        }

        #endregion
    }
}
