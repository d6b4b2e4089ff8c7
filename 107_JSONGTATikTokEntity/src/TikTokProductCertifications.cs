/*
 * Holds one certification record whose properties notify listeners when they change, and validates
 * it through IDataErrorInfo. The only check is on IsMandatory: when that flag is set, at least one
 * attached file must have a non-blank path. Otherwise the indexer returns a message built around
 * Name.
 */
using System.Collections.Generic;
using System.Linq;



using System.Linq;
using JSON.GTA.Entity;
using System.ComponentModel.DataAnnotations;

using System.ComponentModel.DataAnnotations;


using System.ComponentModel;

namespace JSON.GTA.TikTok.Entity
{
    public class TikTokProductCertifications : NotifyPropertyBase, IDataErrorInfo
    {
        private string _id;

        private string _name;

        private string _sample;

        private List<CertificationFiles> _files;

        private bool _isMandatory;

        private string[] _mandatoryRegions;

        private string[] _optionalRegions;

        /// <summary>
        /// Each setter raises OnPropertyChanged only when the new value differs. For the list and
        /// array properties this compares references, so changing their contents in place raises
        /// nothing.
        /// </summary>
        public string Id { get => _id; set { if (_id != value) { _id = value; OnPropertyChanged(nameof(Id)); } } }

        public string Name { get => _name; set { if (_name != value) { _name = value; OnPropertyChanged(nameof(Name)); } } }

        public string Sample { get => _sample; set { if (_sample != value) { _sample = value; OnPropertyChanged(nameof(Sample)); } } }

        public List<CertificationFiles> Files { get => _files; set { if (_files != value) { _files = value; OnPropertyChanged(nameof(Files)); } } }

        public bool IsMandatory { get => _isMandatory; set { if (_isMandatory != value) { _isMandatory = value; OnPropertyChanged(nameof(IsMandatory)); } } }

        public string[] MandatoryRegions { get => _mandatoryRegions; set { if (_mandatoryRegions != value) { _mandatoryRegions = value; OnPropertyChanged(nameof(MandatoryRegions)); } } }

        public string[] OptionalRegions { get => _optionalRegions; set { if (_optionalRegions != value) { _optionalRegions = value; OnPropertyChanged(nameof(OptionalRegions)); } } }

        public string Error
        {
            get
            {
                return this.GetError();
            }
        }

        /// <summary>
        /// Only the IsMandatory column is validated. Every other column name returns an empty
        /// string, meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == nameof(IsMandatory))
                {
                    if (IsMandatory)
                    {
                        // A single file with a non-blank Path satisfies the check. For example,
                        // IsMandatory true with Files null, or with every Path empty, returns the
                        // message.
                        var file = Files?.FirstOrDefault(o => !string.IsNullOrWhiteSpace(o.Path));
                        if (file == null)
                            return "资质信息:" + Name + "为必填项";
                    }
                }
                return string.Empty;
            }
        }
    }
}
