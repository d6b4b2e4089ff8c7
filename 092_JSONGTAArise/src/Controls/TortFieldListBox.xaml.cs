/*
 * Edits a flags-style TortField value through a multi-select list of four options. A change to the
 * dependency property selects each option whose bit is set. A change in the list's selection ORs
 * the selected options back into the property. The _isSelfChanged flag blocks each direction while
 * the other is writing, so the two updates do not trigger each other in a loop.
 */
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// TortFieldListbox.xaml 的交互逻辑
    /// </summary>
    public partial class TortFieldListBox : UserControl
    {
        /// <summary>
        /// The default value is None, so no option is selected until a value is set.
        /// </summary>
        public static readonly DependencyProperty TortFieldProperty =
            DependencyProperty.Register("TortField", typeof(JSON.GTA.Entity.TortField), typeof(TortFieldListBox),
            new PropertyMetadata(TortField.None, OnTortFieldChanged));

        public TortFieldListBox()
        {
            InitializeComponent();
            // These four flags are the only options shown. Bits outside them are never displayed
            // as selected.
            this.listBox.ItemsSource = _tortFields = new TortField[] { TortField.Image, TortField.Keyword, TortField.Subject, TortField.Videourl };
        }

        public TortField TortField
        {
            get { return (TortField)GetValue(TortFieldProperty); }
            set { SetValue(TortFieldProperty, value); }
        }

        private static void OnTortFieldChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TortFieldListBox)d).OnTortFieldChanged((TortField)e.NewValue, (TortField)e.OldValue);
        }

        private static TortField[] _tortFields = null;
        private bool _isSelfChanged = false;

        private void OnTortFieldChanged(TortField newValue, TortField oldValue)
        {
            if (!_isSelfChanged)
            {
                _isSelfChanged = true;
                // Clearing first ensures that options whose bits are now off get deselected.
                this.listBox.SelectedItems.Clear();
                foreach (var item in _tortFields)
                {
                    // An option is selected when its bit is set. For example, Image|Subject
                    // selects those two entries.
                    if ((newValue & item) > 0)
                    {
                        this.listBox.SelectedItems.Add(item);
                    }
                }
                _isSelfChanged = false;
            }
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isSelfChanged)
            {
                _isSelfChanged = true;
                // If nothing is selected, the value stays None.
                TortField value = TortField.None;
                foreach (TortField item in this.listBox.SelectedItems)
                {
                    value = value | item;
                }
                // SetValue fires OnTortFieldChanged, which the still-raised flag makes skip
                // re-selecting the list.
                SetValue(TortFieldProperty, value);
                _isSelfChanged = false;
            }
        }
    }
}
