/*
 * Provides a filterable picker over a list of Selected items, with either multi-select or
 * single-select behaviour. Assigning Datas clears the filter text, shows the first item's text as
 * the summary, and rebuilds DisplayDatas. Typing in the text box sets RootText, which rebuilds
 * DisplayDatas from Datas again. Each item's Changed event runs one handler. That handler keeps
 * the "all" entry and the other entries consistent, rewrites SelectedText and then raises
 * OnOrderLoad.
 */
using JSON.GTA.ERP.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.ERP.ERPOrder.Controls
{
    /// <summary>
    /// ERPScreen.xaml 的交互逻辑
    /// </summary>
    public partial class ERPScreen : UserControl
    {
        /// <summary>
        /// Re-entrancy flag for Changed. Changed sets IsSelectedItem on other items, and any
        /// Changed call that arrives while this flag is true returns without doing anything.
        /// </summary>
        private bool IsUpdate = false;

        public ERPScreen()
        {
            InitializeComponent();
        }

        #region Properties

        public static readonly DependencyProperty ScreenNameProperties = DependencyProperty.Register("ScreenName", typeof(string), typeof(ERPScreen), new PropertyMetadata(null));
        public string ScreenName
        {
            get
            {
                return base.GetValue(ScreenNameProperties) as string;
            }
            set
            {
                base.SetValue(ScreenNameProperties, value);
            }
        }

        public static readonly DependencyProperty DatasProperties = DependencyProperty.Register("Datas", typeof(IEnumerable), typeof(ERPScreen), new PropertyMetadata(DatasChanged));

        public IEnumerable Datas
        {
            get
            {
                return base.GetValue(DatasProperties) as IEnumerable;
            }
            set
            {
                base.SetValue(DatasProperties, value);
            }
        }

        public static readonly DependencyProperty DisplayDatasProperties = DependencyProperty.Register("DisplayDatas", typeof(IEnumerable), typeof(ERPScreen), new PropertyMetadata(null));

        public IEnumerable DisplayDatas
        {
            get
            {
                return base.GetValue(DisplayDatasProperties) as IEnumerable;
            }
            set
            {
                base.SetValue(DisplayDatasProperties, value);
            }
        }

        /// <summary>
        /// Clearing RootText to empty fires RootTextChanged when the old value differs, such as the
        /// null default. That callback already filters the new Datas, and the explicit DatasChanged
        /// call below repeats the filtering. SelectedText starts as the first Selected item's text.
        /// </summary>
        private static void DatasChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as ERPScreen).RootText = String.Empty;
            (o as ERPScreen).SelectedText = ((e.NewValue as IEnumerable).OfType<Selected>()).First().ToString();
            (o as ERPScreen).DatasChanged(e.NewValue as IEnumerable);
        }

        public static readonly DependencyProperty SelectedTextProperties = DependencyProperty.Register("SelectedText", typeof(string), typeof(ERPScreen), new PropertyMetadata(null));

        public string SelectedText
        {
            get
            {
                return base.GetValue(SelectedTextProperties) as string;
            }
            set
            {
                base.SetValue(SelectedTextProperties, value);
            }
        }

        public static readonly DependencyProperty IsMultiSelectProperties = DependencyProperty.Register("IsMultiSelect", typeof(bool), typeof(ERPScreen), new PropertyMetadata(true));

        public bool IsMultiSelect
        {
            get
            {
                return (bool)base.GetValue(IsMultiSelectProperties);
            }
            set
            {
                base.SetValue(IsMultiSelectProperties, value);
            }
        }

        /// <summary>
        /// Rebuilds DisplayDatas from newValue. Every element is cast to Selected.
        /// </summary>
        private void DatasChanged(IEnumerable newValue)
        {
            List<Selected> selecteds = new List<Selected>();
            foreach (var item in newValue)
            {
                Selected selected = item as Selected;
                // Detaching before attaching keeps Changed subscribed once per item, even when the
                // same items are filtered repeatedly.
                selected.Changed -= Changed;
                selected.Changed += Changed;
                // With filter text, only non-"all" items whose text contains it are shown. With
                // blank or whitespace text, every item is shown, the "all" entry included.
                if (!String.IsNullOrWhiteSpace(RootText))
                {
                    if (item.ToString().Contains(RootText))
                    {
                        if (!selected.IsAll)
                        {
                            selecteds.Add(selected);
                        }
                    }

                }
                else
                {
                    selecteds.Add(selected);
                }
            }
            DisplayDatas = selecteds;
        }

        /// <summary>
        /// The flag stops the IsSelectedItem writes below from being handled again while this
        /// update is still running.
        /// </summary>
        private void Changed(object sender, EventArgs e)
        {
            if (!IsUpdate)
            {
                IsUpdate = true;
                List<Selected> selecteds = Datas.OfType<Selected>().ToList();
                Selected selected = sender as Selected;
                if (IsMultiSelect)
                {
                    // Toggling the "all" entry copies its state to every item, itself included.
                    if (selected.IsAll)
                    {
                        foreach (var item in selecteds)
                        {
                            item.IsSelectedItem = selected.IsSelectedItem;
                        }
                    }
                    else
                    {
                        // Otherwise the "all" entry becomes selected only when no ordinary item is
                        // left unselected. For example, with [All, A, B, C] and A and B checked,
                        // All becomes false.
                        if (selecteds.FirstOrDefault(o => !o.IsAll && !o.IsSelectedItem) == null)
                        {
                            (selecteds.FirstOrDefault(o => o.IsAll)).IsSelectedItem = true;
                        }
                        else
                        {
                            (selecteds.FirstOrDefault(o => o.IsAll)).IsSelectedItem = false;
                        }
                    }
                    // This builds the summary text. When every item is selected, or none is, the
                    // summary is the first item's text. For the [All, A, B, C] example it is
                    // "A，B", joined with a full-width comma.
                    if (selecteds.FirstOrDefault(o => o.IsSelectedItem) != null)
                    {
                        if (selecteds.FirstOrDefault(o => !o.IsSelectedItem) == null)
                        {
                            SelectedText = selecteds.FirstOrDefault().ToString();
                        }
                        else
                        {
                            SelectedText = String.Join("，", selecteds.Where(o => o.IsSelectedItem).Select(o => o.ToString()));
                        }
                    }
                    else
                    {
                        SelectedText = selecteds.FirstOrDefault().ToString();

                    }
                }
                else
                {
                    // In single-select mode the sender stays as it is and every other item is
                    // cleared. The summary is the text of the first item still selected.
                    foreach (var item in selecteds)
                    {
                        if (item != selected)
                        {
                            item.IsSelectedItem = false;
                        }
                    }
                    SelectedText = selecteds.FirstOrDefault(o => o.IsSelectedItem).ToString();
                }
                // OnOrderLoad is raised after every handled change, with a null sender.
                if (OnOrderLoad != null)
                {
                    OnOrderLoad(null, EventArgs.Empty);
                }
                IsUpdate = false;
            }
        }

        /// <summary>
        /// Copies the text box content into RootText, which re-runs the filter through
        /// RootTextChanged.
        /// </summary>
        private void TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RootText = (sender as TextBox).Text;
        }

        public event EventHandler OnOrderLoad;

        public static readonly DependencyProperty RootTextProperties = DependencyProperty.Register("RootText", typeof(string), typeof(ERPScreen), new PropertyMetadata(RootTextChanged));

        public string RootText
        {
            get
            {
                return base.GetValue(RootTextProperties) as string;
            }
            set
            {
                base.SetValue(RootTextProperties, value);
            }
        }

        /// <summary>
        /// Any change of filter text rebuilds DisplayDatas from the current Datas.
        /// </summary>
        private static void RootTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ERPScreen).DatasChanged((d as ERPScreen).Datas);
        }
        #endregion
    }
}
