using System;
using JSON.GTA.Entity;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// One file or image slot of a certification being edited; a new path raises AttributeChanged.
    /// </summary>
    public class CertificationFiles : NotifyPropertyBase
    {
        private string _path;

        public event EventHandler AttributeChanged;

        public string Id { get; set; }

        public CertificationFilesType? Type { get; set; }

        public string Path
        {
            get => _path;
            set
            {
                if (_path != value)
                {
                    _path = value;
                    OnPropertyChanged(nameof(Path));
                    AttributeChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
