/*
 * A WPF user control that holds a list of car cascade entries (CarCascadeDatas) next to an
 * AliProductAttribute2ForCarCascade and offers four ways to change that list: pick rows in a
 * CarCascadeConfirm dialog, clear it, apply a stored CarCascadeTemp, or manage the stored
 * templates. Both CarCascadeDatas and Attribute share one change callback that calls
 * TemplatesConvert, so every write to them through SetCurrentValue also reaches that method.
 * Template management filters CarCascadeBLL.Templates by NumberLevels and by a setting that holds
 * hidden template IDs. It then writes the dialog's result back as a new setting, deletions and
 * inserts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.API.Contract;
using JSON.GTA.Ali;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Views.CarCascade;

namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// ProductAttribute2ForCarCascade.xaml 的交互逻辑
    /// </summary>
    public partial class ProductAttribute2ForCarCascade : UserControl
    {
        #region 基本属性

        /// <summary>
        /// Any change to this property, including the SetCurrentValue calls in the click handlers,
        /// runs OnPropertyMetadata.
        /// </summary>
        public static readonly DependencyProperty CarCascadeDatasProperty =
            DependencyProperty.Register("CarCascadeDatas",
                typeof(ReadOnlyCollection<CarCascadeData>),
                typeof(ProductAttribute2ForCarCascade),
                new PropertyMetadata(OnPropertyMetadata));

        /// <summary>
        /// Shares the same change callback as CarCascadeDatas.
        /// </summary>
        public static readonly DependencyProperty AttributeProperty =
            DependencyProperty.Register("Attribute",
                typeof(AliProductAttribute2ForCarCascade),
                typeof(ProductAttribute2ForCarCascade),
                new PropertyMetadata(OnPropertyMetadata));


        /// <summary>
        /// Defaults to 6. TemplateManage_click tests only for 5 (motorbike templates), and every
        /// other value selects non-motorbike templates.
        /// </summary>
        public static readonly DependencyProperty NumberLevelsProperty =
            DependencyProperty.Register("NumberLevels",
                typeof(int),
                typeof(ProductAttribute2ForCarCascade),
                new PropertyMetadata(6));



        public ReadOnlyCollection<CarCascadeData> CarCascadeDatas
        {
            get { return (ReadOnlyCollection<CarCascadeData>)GetValue(CarCascadeDatasProperty); }
            set { SetValue(CarCascadeDatasProperty, value); }
        }

        public AliProductAttribute2ForCarCascade Attribute
        {
            get { return (AliProductAttribute2ForCarCascade)GetValue(AttributeProperty); }
            set { SetValue(AttributeProperty, value); }
        }
        public int NumberLevels
        {
            get { return (int)GetValue(NumberLevelsProperty); }
            set { SetValue(NumberLevelsProperty, value); }
        }

        #endregion

        public ProductAttribute2ForCarCascade()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static callback shared by CarCascadeDatas and Attribute. It forwards the change to the
        /// instance's TemplatesConvert.
        /// </summary>
        private static void OnPropertyMetadata(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductAttribute2ForCarCascade).TemplatesConvert();
        }

        private void Modify_Click(object sender, RoutedEventArgs e)
        {
            // The current entries are passed as an array, or as null when CarCascadeDatas is null,
            // because of the ?. operator.
            CarCascadeConfirm carCascadeConfirm = new CarCascadeConfirm(CarCascadeDatas?.ToArray(), AppContext.CurrentShop);
            if (carCascadeConfirm.ShowDialog() == true)
            {
                // The list is replaced only when the dialog returns true. After a cancel the list
                // stays as it was.
                if (carCascadeConfirm.CarmodelFindbytecids.Where(i => i.IsSelected).IsEmptyAndGreaterThanZero())
                {
                    List<CarCascadeData> datas = new List<CarCascadeData>();
                    foreach (var i in carCascadeConfirm.CarmodelFindbytecids.Where(i => i.IsSelected))
                    {
                        // Copies the eight fields of each selected row into a new CarCascadeData,
                        // so three selected rows give three entries.
                        datas.Add(new CarCascadeData
                        {
                            Afid = i.Afid,
                            CarType = i.CarType,
                            Country = i.Country,
                            Engine = i.Engine,
                            Make = i.Make,
                            Model = i.Model,
                            Trim = i.Trim,
                            Year = i.Year
                        });
                    }
                    // SetCurrentValue changes the value without removing a binding set on the
                    // property.
                    SetCurrentValue(CarCascadeDatasProperty, new ReadOnlyCollection<CarCascadeData>(datas.ToArray()));
                }
                else
                {
                    // With no selected rows the property gets an empty collection, not null.
                    SetCurrentValue(CarCascadeDatasProperty, new ReadOnlyCollection<CarCascadeData>(new CarCascadeData[0]));
                }
            }
            // Runs whatever the dialog returned, including after a cancel.
            TemplatesConvert();
        }

        private void empty_click(object sender, RoutedEventArgs e)
        {
            // Clears to an empty collection rather than null, so readers of CarCascadeDatas still
            // get a collection.
            SetCurrentValue(CarCascadeDatasProperty, new ReadOnlyCollection<CarCascadeData>(new CarCascadeData[0]));
        }
        public void TemplatesConvert()
        {

        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TemplatesConvert();
        }

        private void TemplateManage_click(object sender, RoutedEventArgs e)
        {
            // Both branches below replace these initial empty collections.
            ObservableCollection<CarCascadeTemp> allTemplates = new ObservableCollection<CarCascadeTemp>();
            ObservableCollection<CarCascadeTemp> templates = new ObservableCollection<CarCascadeTemp>();
            // With NumberLevels 5, motorbike or new templates are offered. With 6, non-motorbike
            // or new ones are offered, so IsNew templates appear in both cases.
            if (NumberLevels == 5)
            {
                allTemplates = templates = new ObservableCollection<CarCascadeTemp>(CarCascadeBLL.Templates.Where(o => o.IsMotorbike || o.IsNew));
            }
            else
            {
                allTemplates = templates = new ObservableCollection<CarCascadeTemp>(CarCascadeBLL.Templates.Where(o => !o.IsMotorbike || o.IsNew));
            }
            // The setting holds a JSON array of template IDs to leave out of the enabled list.
            string settings = SettingBLL.CreateInstance().GetSetting(SettingKeys.汽车级联模版);
            if (!string.IsNullOrEmpty(settings) && allTemplates.IsEmptyAndGreaterThanZero())
            {
                // Only the templates collection drops the listed IDs, while allTemplates keeps
                // every one. For example, a setting of [3] removes the template with ID 3 from
                // templates only.
                templates = new ObservableCollection<CarCascadeTemp>(allTemplates.Where(i => !settings.ToJsonData<long[]>().Contains(i.ID)));
            }

            // The dialog receives the full list, the enabled subset and UpdateTemp as a callback.
            // A null result means nothing is saved.
            var updateDatas = TemplateManage.ShowDialog("模版管理", allTemplates, templates, null, UpdateTemp);
            if (updateDatas != null)
            {
                // Overwrites the setting with the IDs of entries that are neither enabled nor
                // deleted, so deleted templates leave the hidden list.
                SettingBLL.CreateInstance().SaveSetting(SettingKeys.汽车级联模版, updateDatas.Where(u => !u.IsEnabled && !u.IsDelete).Select(i => i.Data.ID).ToJsonData());
                // Each entry the dialog marks deleted is removed through CarCascadeBLL.
                foreach (var i in updateDatas.Where(i => i.IsDelete))
                {
                    CarCascadeBLL.DelTemplate(i.Data);
                }
                // Only entries that are both updated and IsNew are saved again. The ID is kept so
                // the stored record with that ID is the one written.
                foreach (var i in updateDatas.Where(i => i.IsUpdate && i.Data.IsNew))
                {
                    CarCascadeBLL.InsertOrUpdateTemp(new CarCascadeTemp(i.Data.Title, (i.Update as List<CarmodelFindbytecidsDataSourceList>).ToArray())
                    {
                        ID = i.Data.ID
                    });
                }
                TemplatesConvert();
            }
        }

        /// <summary>
        /// Passed to TemplateManage.ShowDialog as its update callback, and returns null for any
        /// input.
        /// </summary>
        public object UpdateTemp(object data)
        {
            return null;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // The clicked hyperlink carries its template in Tag.
            CarCascadeTemp carCascadeTemp = (sender as Hyperlink).Tag as CarCascadeTemp;
            // Declining the confirmation leaves CarCascadeDatas unchanged.
            if (MessageBoxHelper.Confirm("确定使用“" + carCascadeTemp.Title + "”模版吗？"))
            {
                List<CarCascadeData> datas = new List<CarCascadeData>();
                // Content is either already an array of rows or a value whose ToString is JSON for
                // that array. Both paths build the same CarCascadeData copies.
                if (carCascadeTemp.Content is CarmodelFindbytecidsDataSourceList[])
                {
                    foreach (var i in carCascadeTemp.Content as CarmodelFindbytecidsDataSourceList[])
                    {
                        datas.Add(new CarCascadeData
                        {
                            Afid = i.Afid,
                            CarType = i.CarType,
                            Country = i.Country,
                            Engine = i.Engine,
                            Make = i.Make,
                            Model = i.Model,
                            Trim = i.Trim,
                            Year = i.Year
                        });
                    }
                }
                else
                {
                    foreach (var i in carCascadeTemp.Content.ToString().ToJsonData<CarmodelFindbytecidsDataSourceList[]>())
                    {
                        datas.Add(new CarCascadeData
                        {
                            Afid = i.Afid,
                            CarType = i.CarType,
                            Country = i.Country,
                            Engine = i.Engine,
                            Make = i.Make,
                            Model = i.Model,
                            Trim = i.Trim,
                            Year = i.Year
                        });
                    }
                }
                // Replaces the whole list with the template's rows instead of adding them to the
                // current entries.
                SetCurrentValue(CarCascadeDatasProperty, new ReadOnlyCollection<CarCascadeData>(datas.ToArray()));
            }
        }
    }
}
