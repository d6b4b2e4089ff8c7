using System;

namespace JSON.GTA
{
    /// <summary>
    /// Asks the handler for picture addresses (e.g. from the add-pictures window); it fills Images.
    /// </summary>
    public class ImageUrisEventArgs : EventArgs
    {
        public string[] Images { get; set; }
    }
}
