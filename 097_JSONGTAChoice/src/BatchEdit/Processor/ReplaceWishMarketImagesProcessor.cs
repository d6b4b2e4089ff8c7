/*
 * Merges replacement marketing images into a product's image list, one image kind at a time.
 * MarketingInfo is the argument: its Rectangle and Square flags choose which kinds are touched,
 * and its Models list supplies the new images. For each chosen kind, an entry already in the list
 * gets only the new Url, while a missing entry is filled from Models. The rectangular pass runs
 * before the square pass, so a null list is created by whichever chosen pass comes first.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ReplaceWishMarketImagesProcessor : ProcessorBase<List<ChoiceMarketImageInfo>, ReplaceWishMarketImagesProcessor.MarketingInfo>
    {
        public override string Title
        {
            get { return "批量替换营销图"; }
        }
        public override string DataTemplateKey
        {
            get
            {
                return "ChangeMarketingImage";
            }
        }

        protected override MarketingInfo GetArgumentDefault()
        {
            return new MarketingInfo();
        }

        /// <summary>
        /// Returns the same list edited in place, or a new list when the incoming one is null. With
        /// both flags false the input comes back untouched, including null.
        /// </summary>
        protected override List<ChoiceMarketImageInfo> Process(List<ChoiceMarketImageInfo> value, MarketingInfo argument)
        {
            if (argument.Rectangle)
            {
                // Models holds one rectangle and one square entry by default. If a replaced Models
                // lacks a rectangle entry, newImage is null and the Url read below throws.
                var newImage = argument.Models.FirstOrDefault(s => s.ImageType == ChoiceMarketImageType.rectangular);
                if (value != null)
                {
                    var existingImage = value.FirstOrDefault(s => s.ImageType == ChoiceMarketImageType.rectangular);
                    if (existingImage != null)
                    {
                        existingImage.Url = newImage.Url;
                    }
                    else
                    {
                        // With no rectangular entry yet, the Models entry itself is appended
                        // rather than only its Url being copied.
                        value.Add(newImage);
                    }
                }
                else
                {
                    value = new List<ChoiceMarketImageInfo> { newImage };
                }
            }
            if (argument.Square)
            {
                var newImage = argument.Models.FirstOrDefault(s => s.ImageType == ChoiceMarketImageType.square);
                if (value != null)
                {
                    var existingImage = value.FirstOrDefault(s => s.ImageType == ChoiceMarketImageType.square);
                    if (existingImage != null)
                    {
                        existingImage.Url = newImage.Url;
                    }
                    else
                    {
                        value.Add(newImage);
                    }
                }
                else
                {
                    // Reached only when Rectangle is false and the list was null, so a rectangular
                    // entry built with just its ImageType goes first. Example: Rectangle false,
                    // Square true and a null input give [bare rectangular, square from Models].
                    value = new List<ChoiceMarketImageInfo>() { 
                    new ChoiceMarketImageInfo{ImageType=ChoiceMarketImageType.rectangular},newImage
                    };
                }
            }
            return value;
        }

        /// <summary>
        /// Bindable argument object whose setters raise PropertyChanged only on a real change. Both
        /// flags start true, so a fresh instance replaces both kinds.
        /// </summary>
        public class MarketingInfo : INotifyPropertyChanged, IDataErrorInfo
        {
            /// <summary>
            /// Marked NonSerialized so subscribed handlers are not serialized along with the
            /// argument.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            // INotifyPropertyChanged
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }
                remove
                {
                    _propertyChanged -= value;
                }
            }
            /// <summary>
            /// Does nothing when no handler is attached. The name passed in must match the
            /// property's name for bindings to refresh the right value.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            // Properties : Public
            private bool _rectangle = true;
            public bool Rectangle
            {
                get { return _rectangle; }
                set
                {
                    if (_rectangle != value)
                    {
                        _rectangle = value;
                        OnPropertyChanged("Rectangle");
                    }
                }
            }
            private bool _square = true;

            public bool Square
            {
                get { return _square; }
                set
                {
                    if (_square != value)
                    {
                        _square = value;
                        OnPropertyChanged("Square");
                    }
                }
            }
            /// <summary>
            /// The default set holds one rectangular and one square entry, and only ImageType is
            /// set on each here.
            /// </summary>
            private List<ChoiceMarketImageInfo> _models = new List<ChoiceMarketImageInfo>()
            {
                new ChoiceMarketImageInfo{ImageType=ChoiceMarketImageType.rectangular},
                new ChoiceMarketImageInfo{ImageType=ChoiceMarketImageType.square}
            };

            /// <summary>
            /// A change is raised only when a different list instance is assigned; edits made
            /// inside the same list raise nothing.
            /// </summary>
            public List<ChoiceMarketImageInfo> Models
            {
                get { return _models; }
                set
                {
                    if (_models != value)
                    {
                        _models = value;
                        OnPropertyChanged("Models");
                    }
                }
            }
            /// <summary>
            /// Validation text comes from GetError, and per-column errors are never reported
            /// because the indexer always returns an empty string.
            /// </summary>
            public string Error
            {
                get { return this.GetError(); }
            }
            public string this[string columnName]
            {
                get { return string.Empty; }
            }

            public override string ToString()
            {
                return "批量营销图片";
            }
        }
    }
}
