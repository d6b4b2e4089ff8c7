using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.UserInterface
{
    /// <summary>
    /// The UI services library code reaches through UserInterfaceFactory.Common.
    /// </summary>
    public class Common : ICommon
    {
        public Dictionary<TKey, TValue> Mapping<TKey, TValue>(string title, TKey[] keys, TValue[] values, bool canCancel = false, Dictionary<TKey, TValue> sourceMapping = null, Func<TKey, string> getKeyDisplayName = null, Func<TValue, string> getValueDisplayName = null)
            where TValue : IComparable
        {
            Func<object, string> keyName = k => getKeyDisplayName != null ? getKeyDisplayName((TKey)k) : k?.ToString();
            Func<object, string> valueName = v => getValueDisplayName != null ? getValueDisplayName((TValue)v) : v?.ToString();
            var chosen = keys.Select(k =>
            {
                TValue value;
                return sourceMapping != null && sourceMapping.TryGetValue(k, out value) ? Array.FindIndex(values, v => v.CompareTo(value) == 0) : -1;
            }).ToArray();
            var window = new MappingWindow(title, keys.Cast<object>().ToArray(), values.Cast<object>().ToArray(), chosen, canCancel, keyName, valueName);
            if (window.ShowDialog() != true)
                return null;
            var result = new Dictionary<TKey, TValue>();
            for (int i = 0; i < keys.Length; i++)
                result[keys[i]] = window.Chosen[i] == null ? default(TValue) : (TValue)window.Chosen[i];
            return result;
        }

        /// <summary>
        /// The contract's China Post account and number type carry no account data to draw numbers
        /// with, so no number is taken and the answer is false.
        /// </summary>
        public bool UseLogisticsNumber(ChinaPostAccount account, ChinaPostNumberType numberType, string userName, int useCount, ref Queue<string> numberList)
        {
            return false;
        }

        /// <summary>
        /// Runs the public method of this class named <paramref name="methodName"/> (in any case, as
        /// a URI host comes lower-cased) with the raw parameter string.
        /// </summary>
        public void ExceMethod(string methodName, string parameters)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.IgnoreCase,
                null, new[] { typeof(string) }, null);
            if (method == null)
                throw new MissingMethodException(GetType().FullName, methodName);
            method.Invoke(this, new object[] { parameters });
        }

        /// <summary>
        /// "JSONGTA://Buy?moduleId=..." links: modules are bought on the vendor's site, which this
        /// opens; no purchase is made or assumed here.
        /// </summary>
        public void Buy(string parameters)
        {
            WebUtility.OpenOfficialSite();
        }

        /// <summary>One row a key, each with a list of the values to map it to.</summary>
        class MappingWindow : InputWindowBase
        {
            readonly ComboBox[] boxes;
            readonly bool canCancel;

            public object[] Chosen { get; private set; }

            public MappingWindow(string title, object[] keys, object[] values, int[] chosen, bool canCancel, Func<object, string> keyName, Func<object, string> valueName)
                : base(title)
            {
                this.canCancel = canCancel;
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(240) });
                boxes = new ComboBox[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition());
                    var label = new TextBlock { Text = keyName(keys[i]), Margin = new Thickness(0, 3, 10, 3), VerticalAlignment = VerticalAlignment.Center };
                    boxes[i] = new ComboBox { Margin = new Thickness(0, 3, 0, 3) };
                    foreach (var value in values)
                        boxes[i].Items.Add(new ComboBoxItem { Content = valueName(value), Tag = value });
                    boxes[i].SelectedIndex = chosen[i];
                    Grid.SetRow(label, i);
                    Grid.SetRow(boxes[i], i);
                    Grid.SetColumn(boxes[i], 1);
                    grid.Children.Add(label);
                    grid.Children.Add(boxes[i]);
                }
                Panel.Children.Add(new ScrollViewer { Content = grid, MaxHeight = 480, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
                AddButtons();
            }

            protected override bool Accept()
            {
                Chosen = boxes.Select(b => ((ComboBoxItem)b.SelectedItem)?.Tag).ToArray();
                return true;
            }

            protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
            {
                // A mapping the user may not cancel closes only through OK.
                e.Cancel = !canCancel && DialogResult != true;
                base.OnClosing(e);
            }
        }
    }
}
