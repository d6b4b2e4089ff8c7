using System;
using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Asks the page for images of a kind; the handler fills Images or sets Cancel.
    /// </summary>
    public class SelectImageEventArgs : EventArgs
    {
        public SelectImageEventArgs(OnlineShop currentShop, SelectImageType type)
        {
            CurrentShop = currentShop;
            Type = type;
        }

        public IEnumerable<string> Images { get; set; }

        public bool Cancel { get; set; }

        public SelectImageType Type { get; private set; }

        public OnlineShop CurrentShop { get; private set; }
    }
}
