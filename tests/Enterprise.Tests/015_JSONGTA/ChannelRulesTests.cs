/*
 * Checks that channel rules saved through OrderLogisticsRuleBLL get priorities in save order and
 * can be reordered, disabled and deleted. Each change must come back the same after Refresh
 * reloads the rules from the data folder.
 */
using JSON.GTA.BLL;
using JSON.GTA.Entity.LogisticsRule;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Enterprise.Tests.Core
{
    public class ChannelRulesTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "channelrules-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Points the rule store at a fresh temporary folder and reloads, so this test starts with
        /// no rules.
        /// </summary>
        public ChannelRulesTests()
        {
            OrderLogisticsRuleBLL.DataFolder = _dir;
            OrderLogisticsRuleBLL.CreateInstances().Refresh();
        }

        public void Dispose()
        {
            OrderLogisticsRuleBLL.DataFolder = null;
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void Rules_AreSavedInPriorityOrder_ReorderedByDrag_DisabledAndDeleted_AndReadBackFromTheirFile()
        {
            var bll = OrderLogisticsRuleBLL.CreateInstances();
            Assert.True(bll.SaveRuleData(new LogistucsChannelRuleModel { Name = "US small", LogisticsIds = new List<int> { 3 } }));
            Assert.True(bll.SaveRuleData(new LogistucsChannelRuleModel { Name = "EU", LogisticsIds = new List<int> { 4 } }));
            Assert.Equal(new[] { "US small", "EU" }, bll.ChannelRules.Select(r => r.Name));
            Assert.Equal(new[] { 1, 2 }, bll.ChannelRules.Select(r => r.Priority));

            // Dropping "EU" on "US small" puts it first; the window then numbers the priorities and saves them.
            var rules = bll.ChannelRules;
            // Ids follow save order, so "US small" is 1 and "EU" is 2. The drag call puts rules[1]
            // ahead of rules[0] in the list, and the loop then numbers them 1 and 2 by position.
            bll.UpdateLogistucsChannelRulePriority(rules[0], rules[1], rules);
            for (var i = 0; i < rules.Count; i++)
                rules[i].Priority = i + 1;
            bll.UpdateLogistucsChannelRulePriority(rules);
            // Disables rule 2 ("EU") only; rule 1 stays enabled, as checked after reloading.
            bll.SetEnableRule(false, true, new[] { 2 });

            bll.Refresh();
            Assert.Equal(new[] { "EU", "US small" }, bll.ChannelRules.Select(r => r.Name));
            Assert.False(bll.GetChannelRuleById(2).IsEnable);
            Assert.True(bll.GetChannelRuleById(1).IsEnable);
            Assert.Equal(new List<int> { 3 }, bll.GetChannelRuleById(1).LogisticsIds);

            // Deleting id 2 removes it from ChannelRules at once, without another Refresh.
            Assert.True(bll.DeleteChannelRule(2));
            Assert.Equal(new[] { "US small" }, bll.ChannelRules.Select(r => r.Name));
            Assert.Null(bll.GetChannelRuleById(2));
        }
    }
}
