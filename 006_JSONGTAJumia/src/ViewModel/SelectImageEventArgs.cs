using System;
using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia
{
    /// <summary>
    /// Where the product editor takes new pictures from.
    /// </summary>
    public enum SelectImageType
    {
        LocalFilesystem,
        PersonalLibrary
    }
}

namespace JSON.GTA.Jumia.ViewModel
{
    /// <summary>
    /// Asks the editor's owner for pictures; the owner fills Images or sets Cancel.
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
