/*
 * Keeps two forms of logistics settings in step: Configs, a list of channel config objects shown
 * in itemsControl, and LogisticsConfigs, one flat read-only collection of settings. Replacing
 * Configs moves the ValueChanged subscription from the old items to the new ones and pushes the
 * current LogisticsConfigs into every item. Any later item change rebuilds LogisticsConfigs from
 * all items, so edits made inside the channels flow back out through that property.
 */
namespace JSON.GTA.LogisticsNew.Control
{
    using JSON.GTA.LogisticsNew.Model;
    using JSON.GTA.LogisticsNew.ViewModel;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    /// <summary>
    /// NewLogisticsConfigControl.xaml 的交互逻辑
    /// </summary>
    public partial class NewLogisticsConfigControl : UserControl
    {
        public static readonly DependencyProperty LogisticsConfigsProperty = DependencyProperty.Register("LogisticsConfigs", typeof(ReadOnlyCollection<LogisticsConfig>), typeof(NewLogisticsConfigControl), new PropertyMetadata(null));

        public ReadOnlyCollection<LogisticsConfig> LogisticsConfigs
        {
            get
            {
                return (ReadOnlyCollection<LogisticsConfig>)this.GetValue(LogisticsConfigsProperty);
            }
            set
            {
                this.SetValue(LogisticsConfigsProperty, value);
            }
        }

        public static readonly DependencyProperty ConfigsProperty = DependencyProperty.Register("Configs", typeof(List<LogisticsChannelConfigBase>), typeof(NewLogisticsConfigControl), new PropertyMetadata(null, ConfigChange));

        public List<LogisticsChannelConfigBase> Configs
        {
            get
            {
                return (List<LogisticsChannelConfigBase>)this.GetValue(ConfigsProperty);
            }
            set
            {
                this.SetValue(ConfigsProperty, value);
            }
        }

        public NewLogisticsConfigControl()
        {
            this.InitializeComponent();
        }

        private static void ConfigChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as NewLogisticsConfigControl).OnAttrsChanged(e.NewValue as List<LogisticsChannelConfigBase>, e.OldValue as List<LogisticsChannelConfigBase>);
        }

        /// <summary>
        /// Unsubscribing the old list first stops items that are no longer shown from rebuilding
        /// LogisticsConfigs. The items control gets a fresh list holding the same items rather than
        /// the Configs instance itself.
        /// </summary>
        private void OnAttrsChanged(List<LogisticsChannelConfigBase> newValue, List<LogisticsChannelConfigBase> oldValue)
        {

            List<LogisticsChannelConfigBase> logisticsChannelConfigBases = new List<LogisticsChannelConfigBase>();
            if (oldValue != null)
            {
                foreach (var item in oldValue)
                {
                    item.ValueChanged -= new System.EventHandler<ConfigChangedEventArgs>(Attr_ValueChanged);
                }
            }
            if (newValue != null)
            {
                foreach (var item in newValue)
                {
                    item.ValueChanged += new System.EventHandler<ConfigChangedEventArgs>(Attr_ValueChanged);
                    logisticsChannelConfigBases.Add(item);
                }
            }
            this.itemsControl.ItemsSource = logisticsChannelConfigBases;

            // Runs after the subscriptions are in place and pushes the current LogisticsConfigs
            // into each new item.
            SetProperties();
        }

        /// <summary>
        /// 为各个渠道设置渠道适配的属性
        /// </summary>
        void SetProperties()
        {
            var properties = this.LogisticsConfigs;
            if (this.Configs != null)
            {
                foreach (var item in this.Configs)
                {
                    // Every item receives the same flat collection, which is null while
                    // LogisticsConfigs has not been set.
                    item.SetProperties(properties);
                }
            }
        }

        private void Attr_ValueChanged(object sender, ConfigChangedEventArgs e)
        {
            // Item changes are ignored while _isSetProperties is true.
            if (!this._isSetProperties)
            {
                // The event may be raised off the UI thread. In that case the handler re-invokes
                // itself through the Dispatcher, so the dependency property is only touched on the
                // thread that owns the control.
                if (this.CheckAccess())
                {
                    this.GetProperties();
                }
                else
                {
                    this.Dispatcher.Invoke(new System.Action<object, ConfigChangedEventArgs>(this.Attr_ValueChanged), sender, e);
                }
            }
        }

        void GetProperties()
        {
            List<LogisticsConfig> properties = new List<LogisticsConfig>();
            foreach (var item in this.Configs)
            {
                properties.AddRange(item.GetProperties());
            }
            // SetCurrentValue changes the effective value without replacing a binding on
            // LogisticsConfigs, so a two-way binding still carries the rebuilt collection to its
            // source. Settings appear in Configs order, e.g. items yielding two and three settings
            // give a collection of five.
            this.SetCurrentValue(LogisticsConfigsProperty, new ReadOnlyCollection<LogisticsConfig>(properties));
        }

        bool _isSetProperties;
    }
}
