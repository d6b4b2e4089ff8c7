/*
 * Holds the user's choice for clearing one variation tier: a category id, a name, and which tier
 * to clear, picked from the two entries of the shared itemTypes list. It validates itself through
 * IDataErrorInfo, which requires a positive category id and a nonblank tier. It converts to and
 * from JSON with those three values, and OptionValues is left out of that round trip. Setters
 * raise property-change notifications only when the value differs.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    public class EmptySpecificationsArgument : ProcessorConvert, IDataErrorInfo, ISelectedCategoryIdArgument
    {
        /// <summary>
        /// This list is static and mutable, so every instance's ItemTypes returns the same list and
        /// a change to it shows everywhere. EmptySpecificationsProcessor compares ItemType against
        /// these same two strings.
        /// </summary>
        public static readonly List<string> itemTypes = new List<string> { "规格1", "规格2" };

        public EmptySpecificationsArgument(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop
        {
            get;
            private set;
        }

        public long? SelectedCategoryId
        {
            get { return _selectedCategoryId; }
            set
            {
                if (_selectedCategoryId != value)
                {
                    _selectedCategoryId = value;
                    this.OnPropertyChanged("SelectedCategoryId");
                }
            }
        }
        public List<VariationValue> OptionValues
        {
            get
            {
                return _optionValues;
            }
            set
            {
                if (_optionValues != value)
                {
                    _optionValues = value;
                    this.OnPropertyChanged("OptionValues");
                }
            }
        }
        private long? _selectedCategoryId;
        private List<VariationValue> _optionValues;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
        private string _name;

        public string ItemType
        {
            get { return itemType; }
            set
            {
                if (itemType != value)
                {
                    itemType = value;
                    this.OnPropertyChanged("ItemType");
                }
            }
        }
        public List<string> ItemTypes
        {
            get { return itemTypes; }
        }
        public string Error
        {
            get
            {
                // "SelectedAttribute" has no case in the indexer, so it always yields an empty
                // message, which the filter below drops.
                string[] errors = new string[] { this["SelectedCategoryId"], this["SelectedAttribute"], this["ItemType"] };
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SelectedCategoryId":
                        // The lifted comparison is false for null, so null and any value of 0 or
                        // less all give the error.
                        if (!(SelectedCategoryId > 0L))
                        {
                            return "不能为空";
                        }
                        break;
                    case "ItemType":
                        if (string.IsNullOrWhiteSpace(ItemType))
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
            string separator = ":";
            List<string> parts = new List<string>();
            // For example, category 123 with 规格1 gives "123:规格1", and a null category gives
            // ":规格1". The list holds one part, so the join adds no separator.
            parts.Add(SelectedCategoryId + separator + ItemType);
            return string.Join("; ", parts);
        }

        public override string SerializeObject()
        {
            return base.SerializeObject(new { SelectedCategoryId, Name, ItemType });
        }

        public override void DeserializeObject(string Data)
        {
            // Keys missing from the JSON read back as null, so data without ItemType restores an
            // argument that fails validation.
            var json = JObject.Parse(Data);
            this.SelectedCategoryId = json.Value<long?>("SelectedCategoryId");
            this.Name = json.Value<string>("Name");
            this.ItemType = json.Value<string>("ItemType");
        }
        private string itemType;
        private ProductAttr[] _attributeList;
    }


}
