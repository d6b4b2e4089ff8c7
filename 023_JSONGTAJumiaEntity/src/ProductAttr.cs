/*
 * Defines one ProductAttrName subclass per input kind. Each subclass holds a typed value for data
 * binding and converts it to and from JumiaAttribute records keyed by FeedName. SetProperties
 * reads matching records into the value, and GetProperties turns the value back into records. The
 * text, area, number, multiselect and dropdown kinds defer to the base GetProperties when their
 * value is empty. Each value setter raises PropertyChanged and then ValueChanged only when the new
 * value differs. Validation messages from the IDataErrorInfo members are prefixed with Name and
 * copied into each record's Error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Utilities;

namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// Single-line text attribute: the value is a plain string, sent unchanged as AttrValue.
    /// </summary>
    public class ProductAttrNameForTextfield : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForTextfield(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.textfield;
            }
        }

        private string _value;
        /// <summary>
        /// Raising PropertyChanged before ValueChanged lets bound views refresh before ValueChanged
        /// listeners run. Assigning the same string again raises neither event.
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        /// <summary>
        /// Only the "Value" column is validated. An empty or null Value on a required attribute
        /// yields the required-value message; every other case and column yields an empty string,
        /// which IDataErrorInfo treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    if (string.IsNullOrEmpty(this.Value) && IsRequired)
                    {
                        return string.Format("请输入值");
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Error mirrors the "Value" column, so the object-level error and the field error are
        /// always the same text.
        /// </summary>
        public string Error
        {
            get
            {
                return this["Value"];
            }
        }
        #endregion

        /// <summary>
        /// An empty Value produces whatever the base class emits for this attribute. Otherwise it
        /// produces exactly one record. In that branch Value is non-empty, so the indexer returns
        /// empty and Error on the record ends up null.
        /// </summary>
        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            if (string.IsNullOrEmpty(Value))
            {
                return base.GetProperties();
            }
            else
            {
                return new JumiaAttribute[]{new JumiaAttribute
                {
                    Name=this.FeedName,
                    AttrValue=Value,
                    Error=string.IsNullOrEmpty(Error)?null:this.Name+this.Error
                }};
            }
        }

        /// <summary>
        /// Only the first record whose Name equals FeedName is used; any later duplicates are
        /// ignored.
        /// </summary>
        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
            var attr = properties.FirstOrDefault(p => p.Name == this.FeedName);
            if (attr != null)
            {
                var value = attr.AttrValue;
                // A matching record with an empty or null AttrValue leaves the current Value as it
                // was, rather than clearing it.
                if (!string.IsNullOrEmpty(value))
                {
                    this.Value = value;
                }
            }
            else
            {
                // No matching record at all clears Value to null, which raises both change events
                // if it was set.
                this.Value = null;
            }
        }

    }

    /// <summary>
    /// Multi-line text attribute. Its value handling, validation and conversion match the textfield
    /// kind; only InputType differs.
    /// </summary>
    public class ProductAttrNameForTextarea : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForTextarea(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.textarea;
            }
        }

        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    if (string.IsNullOrEmpty(this.Value) && IsRequired)
                    {
                        return string.Format("请输入值");
                    }
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return this["Value"];
            }
        }
        #endregion

        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            if (string.IsNullOrEmpty(Value))
            {
                return base.GetProperties();
            }
            else
            {
                return new JumiaAttribute[]{new JumiaAttribute
                {
                    Name=this.FeedName,
                    AttrValue=Value,
                    Error=string.IsNullOrEmpty(Error)?null:this.Name+this.Error
                }};
            }
        }

        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
            var attr = properties.FirstOrDefault(p => p.Name == this.FeedName);
            if (attr != null)
            {
                var value = attr.AttrValue;
                if (!string.IsNullOrEmpty(value))
                {
                    this.Value = value;
                }
            }
            else
            {
                this.Value = null;
            }
        }
    }

    /// <summary>
    /// Numeric attribute. The value is held as a nullable double and is written to the feed as its
    /// ToString text.
    /// </summary>
    public class ProductAttrNameForNumberfield : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForNumberfield(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.numberfield;
            }
        }

        private double? _value;
        public double? Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    // A missing number on a required attribute is reported before the format check
                    // runs.
                    if (!this.Value.HasValue && IsRequired)
                    {
                        return string.Format("请输入值");
                    }
                    // The number is turned back into text and checked against the Number pattern.
                    // A non-required null is passed on as null, so its outcome depends on how
                    // RegexHelper treats null.
                    if (!RegexHelper.IsMatch(RegexKinds.Number, this.Value.HasValue ? this.Value.Value.ToString() : null))
                    {
                        return string.Format("请输入数字");
                    }
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return this["Value"];
            }
        }
        #endregion

        /// <summary>
        /// A null Value defers to the base class; otherwise one record is emitted. Its Error can be
        /// non-null if the formatted number fails the Number pattern.
        /// </summary>
        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            if (!Value.HasValue)
            {
                return base.GetProperties();
            }
            else
            {
                return new JumiaAttribute[]{new JumiaAttribute
                {
                    Name=this.FeedName,
                    AttrValue=Value.HasValue ? this.Value.Value.ToString() : null,
                    Error=string.IsNullOrEmpty(Error)?null:this.Name+this.Error
                }};
            }
        }

        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
            var attr = properties.FirstOrDefault(p => p.Name == this.FeedName);
            if (attr != null)
            {
                var value = attr.AttrValue;
                if (!string.IsNullOrEmpty(value))
                {
                    this.Value = ConvertExt.ToDouble(value);
                }
            }
            else
            {
                this.Value = null;
            }
        }
    }

    /// <summary>
    /// Multi-choice attribute. SelectedItems holds the chosen entries, and each one becomes its own
    /// record with the same FeedName.
    /// </summary>
    public class ProductAttrNameForMultiselect : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForMultiselect(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.multiselect;
            }
        }

        private IEnumerable _selectedItems;
        public IEnumerable SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set
            {
                // This is a reference comparison, so assigning a new list with the same contents
                // still raises both events.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    OnPropertyChanged("SelectedItems");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        /// <summary>
        /// Multiselect never reports a validation error, so Error is always null on the records it
        /// emits.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Every selected item yields a record. For example, a selection of "Red" and "Blue" gives
        /// two records sharing FeedName, with AttrValue "Red" and "Blue".
        /// </summary>
        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            if (SelectedItems != null)
            {
                var attrList = new List<JumiaAttribute>();
                // Each entry is read as a string, so SelectedItems is expected to contain only
                // strings.
                foreach (string v in SelectedItems)
                {
                    attrList.Add(new JumiaAttribute
                    {
                        Name=this.FeedName,
                        AttrValue=v,
                        Error=string.IsNullOrEmpty(Error)?null:this.Name+this.Error
                    });
                }
                // A non-null but empty selection is treated like no selection and falls through to
                // the base records.
                if (attrList.Count > 0)
                {
                    return attrList;
                }
            }

            return base.GetProperties();
        }

        /// <summary>
        /// Collects every record for FeedName, not just the first, and keeps only values that match
        /// one of Children.
        /// </summary>
        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
            // With Children null or empty, nothing is read and the current SelectedItems stays
            // unchanged.
            if (Children?.Count > 0)
            {
                var items = new List<string>();
                foreach (var item in properties.Where(p => p.Name == this.FeedName))
                {
                    // The match ignores trailing whitespace on both sides, and the Children entry
                    // is what gets stored. A feed value "Red " therefore selects the child "Red".
                    // Values with no matching child are dropped.
                    var v = Children.FirstOrDefault(c =>
                        c?.TrimEnd() == item.AttrValue?.TrimEnd());
                    if (v != null)
                    {
                        items.Add(v);
                    }
                }
                // A fresh list is assigned each time, so the change events fire on every call that
                // gets past the Children check.
                SelectedItems = items;
            }
        }
    }

    /// <summary>
    /// Date-time attribute. The value is held and raises change events, but it takes no part in
    /// feed conversion.
    /// </summary>
    public class ProductAttrNameForDatetime : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForDatetime(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.datetime;
            }
        }

        private DateTime? _value;
        public DateTime? Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Always returns an empty array and, unlike the other kinds, does not use the base
        /// records.
        /// </summary>
        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            return new JumiaAttribute[] { };
        }

        /// <summary>
        /// Incoming records are ignored, so Value is only ever set by direct assignment.
        /// </summary>
        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
        }
    }

    /// <summary>
    /// Single-choice attribute. The chosen option string is sent unchanged as AttrValue.
    /// </summary>
    public class ProductAttrNameForDropdown : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForDropdown(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.dropdown;
            }
        }

        private string _selectedItem;
        public string SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        public string this[string columnName]
        {
            get
            {
                if (columnName == "SelectedItem")
                {
                    if (string.IsNullOrEmpty(SelectedItem) && IsRequired)
                    {
                        return string.Format("请选择项");
                    }
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return this["SelectedItem"];
            }
        }
        #endregion

        /// <summary>
        /// This is an iterator, so the records, and the Error text on them, are built when the
        /// result is enumerated, not when the method is called.
        /// </summary>
        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            if (!string.IsNullOrEmpty(SelectedItem))
            {
                // A chosen item yields one record. Because the item is non-empty, the indexer
                // reports no error here and Error is null.
                yield return new JumiaAttribute
                {
                    Name = this.FeedName,
                    AttrValue = SelectedItem,
                    Error = string.IsNullOrEmpty(Error) ? null : this.Name + Error
                };
            }
            else
            {
                // With nothing selected, the base records are passed through. Each one gets this
                // attribute's required-selection error stamped on it, prefixed with Name, or null
                // when the attribute is optional.
                foreach (var item in base.GetProperties())
                {
                    // This overwrites any Error the base record already carried.
                    item.Error = string.IsNullOrEmpty(Error) ? null : this.Name + Error;
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Same lookup rules as the text kinds. The first record with this FeedName wins, an empty
        /// AttrValue keeps the current choice, and no record clears it to null.
        /// </summary>
        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
            var attr = properties.FirstOrDefault(p => p.Name == this.FeedName);
            if (attr != null)
            {
                var value = attr.AttrValue;
                if (!string.IsNullOrEmpty(value))
                {
                    this.SelectedItem = value;
                }
            }
            else
            {
                this.SelectedItem = null;
            }
        }
    }

    /// <summary>
    /// Boolean attribute. It is encoded in the feed as "1" for true and "0" for anything else.
    /// </summary>
    public class ProductAttrNameForCheckbox : ProductAttrName, IDataErrorInfo
    {
        public ProductAttrNameForCheckbox(string name, string label, bool isRequired)
            : base(name, label, isRequired)
        {
        }

        public override AttributeInputType InputType
        {
            get
            {
                return AttributeInputType.checkbox;
            }
        }

        private bool? _value;
        public bool? Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        #region IDataErrorInfo
        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                return string.Empty;
            }
        }
        #endregion

        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            // Always emits exactly one record. Both false and null Value are written as "0", so an
            // unset checkbox is sent the same way as an unchecked one.
            return new JumiaAttribute[]{
                new JumiaAttribute
                {
                    Name=this.FeedName,
                    AttrValue= (Value == true) ? "1" : "0" ,
                    Error=string.IsNullOrEmpty(Error)?null:this.Name+this.Error
                }};
        }

        public override void SetProperties(IEnumerable<JumiaAttribute> properties)
        {
            var attr = properties.FirstOrDefault(p => p.Name == this.FeedName);
            if (attr != null)
            {
                // Only the exact text "1" reads as true. Any other AttrValue, including empty or
                // "true", sets Value to false rather than leaving it unchanged.
                this.Value = attr.AttrValue == "1";
            }
            else
            {
                // A missing record resets Value to null, the unset state, which GetProperties will
                // still emit as "0".
                this.Value = null;
            }
        }
    }
}
