/*
 * A dialog that lists the preferred-channel rule configurations using the current channel, as a
 * heading followed by numbered rule names. The nested ViewModel builds that text into Context and
 * shows at most five entries at first. When there are more than five rules, the Look link is made
 * visible; clicking it rebuilds the text with every rule and hides the link. OK closes the dialog
 * with a true result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using JSON.GTA.LogisticsNew.ViewModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity.LogisticsRule;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Views
{
    public partial class ChannelHint : BaseWindow
    {
        private ViewModel viewModel;

        public ChannelHint(LogistucsChannelRuleModel[] ruleModels)
        {
            InitializeComponent();

            this.DataContext = viewModel = new ViewModel(ruleModels);
            // More than five rules means the first text is cut short, so the link for the full
            // list is shown.
            if (ruleModels.Length > 5)
            {
                txtLook.Visibility = Visibility.Visible;
            }
        }

        private void Look_Click(object sender, RoutedEventArgs e)
        {
            viewModel.SetText(viewModel.ChannelRuleModels.Length);
            txtLook.Visibility = Visibility.Hidden;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        /// <summary>
        /// Local view model whose Context property is bound to the text, and which notifies the
        /// view when Context changes.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }


            private string _context;
            public ViewModel(LogistucsChannelRuleModel[] ruleModels)
            {
                ChannelRuleModels = ruleModels;
                // The first view is capped at five entries: 3 rules give 3 lines, and 12 rules
                // give 5.
                var count = ruleModels.Length;
                if (count > 5)
                    count = 5;
                SetText(count);
            }

            public LogistucsChannelRuleModel[] ChannelRuleModels { get; private set; }

            public string Context
            {
                get { return _context; }
                set
                {
                    // The event is raised only when the text actually changes.
                    if (_context != value)
                    {
                        _context = value;
                        OnPropertyChanged("Context");
                    }
                }
            }

            /// <summary>
            /// index is the number of rules to list, not a position, so it must not exceed
            /// ChannelRuleModels.Length. Numbering starts at 1, giving lines such as "1：name".
            /// </summary>
            public void SetText(int index)
            {
                List<string> lines = new List<string>();
                lines.Add("以下优选渠道配置有使用当前渠道：");

                for (int i = 0; i < index; i++)
                {
                    lines.Add(string.Format("{0}：{1}", i + 1, ChannelRuleModels[i].Name));
                }
                Context = string.Join(Environment.NewLine, lines);
            }
        }
    }
}
