/*
 * Event arguments holding one flag, fixed at construction, that tells handlers whether to show the
 * progress bar.
 */
using System;

namespace JSON.GTA.Entity
{
    public class IsShowProgressBarEventArgsBase : EventArgs
    {
        public bool IsShow { get; private set; }

        public IsShowProgressBarEventArgsBase(bool isShow)
        {
            this.IsShow = isShow;
        }
    }
}
