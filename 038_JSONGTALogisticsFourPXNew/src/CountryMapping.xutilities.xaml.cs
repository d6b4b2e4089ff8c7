/*
 * Lets the user map source country values to target values, and saves the result to
 * CountryMapping.json under Helper.ConfigPath. The constructor loads that file into a dictionary
 * and uses it to fill in the Target of each list item with a matching Source. OK_Click checks the
 * items, copies their pairs into the same dictionary and writes it back, so file entries whose
 * Source is not in the list are kept.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Collections.Generic;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Logistics;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// CountryMapping.xaml 的交互逻辑
    /// </summary>
    public partial class CountryMapping : BaseWindow
    {
        private readonly Dictionary<String, String> _countryMapping;
        private readonly List<FourPxCountryMapping> _list;
        private readonly String _configFile;       
        public CountryMapping(ref List<FourPxCountryMapping> list)
        {
            _configFile = Path.Combine(Helper.ConfigPath, "CountryMapping.json");            
            // Any read or parse failure is ignored and leaves the field null, so the else branch
            // below starts an empty mapping.
            try
            {              
                _countryMapping = SerializeHelper.Deserialize<Dictionary<String, String>>(_configFile, SerializeType.Json);                       
            }
            catch
            {
            }            
            InitializeComponent();
            itemControls.ItemsSource = _list = list;
            if (_countryMapping != null && _countryMapping.Count > 0)
            {
                String target;
                foreach (FourPxCountryMapping item in _list)
                {
                    // Example: if the file maps US to USA and an item has Source US, its Target
                    // becomes USA, while unmatched items keep their Target.
                    if (_countryMapping.TryGetValue(item.Source, out target))
                    {
                        item.Target = target;
                    }
                }
            }
            else
            {
                _countryMapping = new Dictionary<String, String>();
            }
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            foreach (FourPxCountryMapping item in _list)
            {
                String error = item.Error;
                if (!String.IsNullOrWhiteSpace(error))
                {
                    MessageBoxHelper.ShowMessage(error);
                    return;
                }
                else
                {
                    // Pairs copied before an item with an error stay in memory but are not
                    // written, and when two items share a Source the later Target wins.
                    _countryMapping[item.Source] = item.Target;
                }
            }
            try
            {
                // A write failure is reported and the dialog stays open, while the
                // list keeps the edited targets.
                SerializeHelper.Serialize(_countryMapping, _configFile, SerializeType.Json);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return;
            }
            this.DialogResult = true;
        }
    }
}
