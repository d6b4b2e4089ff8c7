/*
 * Event data naming the config item whose value changed; the source is set once in the constructor
 * and is read-only afterwards.
 */
using System;

namespace JSON.GTA.LogisticsNew.Model
{
    public class ConfigChangedEventArgs : EventArgs
    {
        public LogisticsChannelConfigBase OriginalSource { get; private set; }

        public ConfigChangedEventArgs(LogisticsChannelConfigBase originalSource)
        {
            this.OriginalSource = originalSource;
        }
    }
}
