using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using JSON.GTA.Entity.LogisticsRule;
using Newtonsoft.Json;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The channel rules of the logistics centre (which channel an order gets, by its filter and
    /// priority), kept in Logistics\ChannelRules.json under the program's data folder.
    /// </summary>
    public class OrderLogisticsRuleBLL : INotifyPropertyChanged
    {
        private static readonly OrderLogisticsRuleBLL _current = new OrderLogisticsRuleBLL();

        public static OrderLogisticsRuleBLL CreateInstances()
        {
            return _current;
        }

        private OrderLogisticsRuleBLL()
        {
            this.Refresh();
        }

        /// <summary>Folder of the rules file; tests may point it elsewhere.</summary>
        public static string DataFolder { get; set; }

        private static string FileName
        {
            get
            {
                var folder = DataFolder ?? Path.Combine(AppUtility.DataPath ?? AppDomain.CurrentDomain.BaseDirectory, "Logistics");
                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "ChannelRules.json");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ObservableCollection<LogistucsChannelRuleModel> _channelRules;
        /// <summary>The rules in priority order.</summary>
        public ObservableCollection<LogistucsChannelRuleModel> ChannelRules
        {
            get { return _channelRules; }
            set { _channelRules = value; this.OnPropertyChanged("ChannelRules"); }
        }

        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { _isWaiting = value; this.OnPropertyChanged("IsWaiting"); }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set { _waitMessage = value; this.OnPropertyChanged("WaitMessage"); }
        }

        private static List<LogistucsChannelRuleModel> Read()
        {
            return File.Exists(FileName)
                ? JsonConvert.DeserializeObject<List<LogistucsChannelRuleModel>>(File.ReadAllText(FileName)) ?? new List<LogistucsChannelRuleModel>()
                : new List<LogistucsChannelRuleModel>();
        }

        private static void Write(IEnumerable<LogistucsChannelRuleModel> rules)
        {
            File.WriteAllText(FileName, JsonConvert.SerializeObject(rules.OrderBy(s => s.Priority).ToList(), Formatting.Indented));
        }

        /// <summary>Reads the rules again from the file.</summary>
        public void Refresh()
        {
            this.ChannelRules = new ObservableCollection<LogistucsChannelRuleModel>(Read().OrderBy(s => s.Priority));
        }

        public LogistucsChannelRuleModel GetChannelRuleById(int seqId)
        {
            return Read().FirstOrDefault(s => s.SeqId == seqId);
        }

        /// <summary>Saves a rule: a new one gets the next number and goes last, an existing one is replaced.</summary>
        public bool SaveRuleData(LogistucsChannelRuleModel rule)
        {
            var rules = Read();
            var now = DateTime.Now;
            if (rule.SeqId <= 0)
            {
                rule.SeqId = rules.Count == 0 ? 1 : rules.Max(s => s.SeqId) + 1;
                rule.Priority = rules.Count == 0 ? 1 : rules.Max(s => s.Priority) + 1;
                rule.CreateDateTime = now;
            }
            else
            {
                rules.RemoveAll(s => s.SeqId == rule.SeqId);
            }
            rule.UpdateDateTime = now;
            rules.Add(rule);
            Write(rules);
            this.Refresh();
            return true;
        }

        public bool DeleteChannelRule(int seqId)
        {
            var rules = Read();
            var removed = rules.RemoveAll(s => s.SeqId == seqId) > 0;
            Write(rules);
            this.Refresh();
            return removed;
        }

        /// <summary>Turns the rules with these numbers on or off; refresh reads the list again afterwards.</summary>
        public bool SetEnableRule(bool isEnable, bool refresh, int[] seqIds)
        {
            var rules = Read();
            foreach (var rule in rules.Where(s => seqIds.Contains(s.SeqId)))
            {
                rule.IsEnable = isEnable;
            }
            Write(rules);
            if (refresh)
                this.Refresh();
            return true;
        }

        /// <summary>Saves the priorities the rules hold now.</summary>
        public bool UpdateLogistucsChannelRulePriority(ObservableCollection<LogistucsChannelRuleModel> rules)
        {
            Write(rules.ToList());
            return true;
        }

        /// <summary>Moves the dragged rule (source) to the place of the rule it was dropped on (target).</summary>
        public void UpdateLogistucsChannelRulePriority(LogistucsChannelRuleModel target, LogistucsChannelRuleModel source, ObservableCollection<LogistucsChannelRuleModel> rules)
        {
            var targetIndex = rules.IndexOf(target);
            var sourceIndex = rules.IndexOf(source);
            if (targetIndex < 0 || sourceIndex < 0)
                return;
            rules.Move(sourceIndex, targetIndex);
        }
    }
}
