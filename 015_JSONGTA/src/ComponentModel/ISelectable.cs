/*
 * Pairs a settable selection flag with an event for its changes.
 */
using System;

namespace JSON.GTA.ComponentModel
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
        event EventHandler IsSelectedChanged;
    }
}
