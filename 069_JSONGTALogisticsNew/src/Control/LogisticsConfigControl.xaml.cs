/*
 * Keeps a list of channel configuration items in step with a flat, read-only collection of
 * LogisticsConfig values. Assigning Configs moves the ValueChanged subscriptions from the old
 * items to the new ones. It then shows the items in itemsControl and pushes the current
 * LogisticsConfigs into every item. When an item later changes, the control collects the values of
 * all items and writes the combined list back to LogisticsConfigs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using JSON.GTA.LogisticsNew.Model;
using JSON.GTA.LogisticsNew.ViewModel;

namespace JSON.GTA.LogisticsNew.Control
{
    /// <summary>
    /// LogisticsConfigControl.xaml 的交互逻辑
    /// </summary>
    public partial class LogisticsConfigControl : System.Windows.Controls.UserControl
    {
        public LogisticsConfigControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This collection flows both ways: SetProperties reads it into the items, and
        /// GetProperties replaces it with a new ReadOnlyCollection built from them.
        /// </summary>
        public static readonly DependencyProperty LogisticsConfigsProperty =
DependencyProperty.Register("LogisticsConfigs",
                        typeof(ReadOnlyCollection<LogisticsConfig>), typeof(LogisticsConfigControl), new PropertyMetadata(null));

        public ReadOnlyCollection<LogisticsConfig> LogisticsConfigs
        {
            get { return (ReadOnlyCollection<LogisticsConfig>)GetValue(LogisticsConfigsProperty); }
            set { SetValue(LogisticsConfigsProperty, value); }
        }


        /// <summary>
        /// Only assigning a new list triggers ConfigChange. Items added later to the same list get
        /// no subscription and are not displayed.
        /// </summary>
        public static readonly DependencyProperty ConfigsProperty =
DependencyProperty.Register("Configs",
                        typeof(List<LogisticsChannelConfigBase>), typeof(LogisticsConfigControl), new PropertyMetadata(null, new PropertyChangedCallback(ConfigChange)));

        public List<LogisticsChannelConfigBase> Configs
        {
            get { return (List<LogisticsChannelConfigBase>)GetValue(ConfigsProperty); }
            set { SetValue(ConfigsProperty, value); }
        }

        private static void ConfigChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            LogisticsConfigControl control = (LogisticsConfigControl)d;
            control.OnAttrsChanged((List<LogisticsChannelConfigBase>)e.NewValue, (List<LogisticsChannelConfigBase>)e.OldValue);
        }

        private void OnAttrsChanged(List<LogisticsChannelConfigBase> newValue, List<LogisticsChannelConfigBase> oldValue)
        {
            // Unsubscribing from the old items first stops a replaced list from still driving
            // LogisticsConfigs through its change events.
            if (oldValue != null)
            {
                foreach (LogisticsChannelConfigBase newItem in oldValue)
                {
                    newItem.ValueChanged -= new EventHandler<ConfigChangedEventArgs>(Attr_ValueChanged);
                }
            }

            if (newValue != null)
            {
                foreach (LogisticsChannelConfigBase newItem in newValue)
                {
                    newItem.ValueChanged += new EventHandler<ConfigChangedEventArgs>(Attr_ValueChanged);
                }
            }

            // The two excluded codes are only hidden from the on-screen list. They stay subscribed
            // and still take part in SetProperties and GetProperties.
            List<LogisticsChannelConfigBase> listedConfigs = new List<LogisticsChannelConfigBase>();
            if (newValue != null)
            {
                foreach (var config in newValue)
                {
                    if (config.Code != "undeliverableDecision" && config.Code != "CustomUndeliverablePrice")
                        listedConfigs.Add(config);
                }
            }
            itemsControl.ItemsSource = listedConfigs;
            // This runs after the new items are in place, so each item starts from the values
            // already held in LogisticsConfigs.
            SetProperties();
        }

        private bool _isSetProperties;


        private void SetProperties()
        {
            IEnumerable<LogisticsConfig> configs = this.LogisticsConfigs;
            if (Configs != null)
            {
                foreach (LogisticsChannelConfigBase item in this.Configs)
                {
                    item.SetProperties(configs);
                }
            }
        }

        void Attr_ValueChanged(object sender, ConfigChangedEventArgs e)
        {
            if (_isSetProperties)
            {
                return;
            }
            // Events raised off the UI thread are sent back through Dispatcher.Invoke. It calls
            // this handler again synchronously on the UI thread, where CheckAccess passes and
            // GetProperties runs.
            if (this.CheckAccess())
            {
                {
                    GetProperties();
                    return;
                }
            }
            this.Dispatcher.Invoke(new Action<object, ConfigChangedEventArgs>(Attr_ValueChanged), sender, e);
        }

        private void GetProperties()
        {
            // Values are joined in the order of Configs, hidden items included. SetCurrentValue
            // changes the value without removing a binding set on LogisticsConfigs, so a two-way
            // binding can carry the value out.
            List<LogisticsConfig> configs = new List<LogisticsConfig>();
            foreach (LogisticsChannelConfigBase item in this.Configs)
            {
                configs.AddRange(item.GetProperties());
            }

            this.SetCurrentValue(LogisticsConfigsProperty, new ReadOnlyCollection<LogisticsConfig>(configs));
        }
    }
}
