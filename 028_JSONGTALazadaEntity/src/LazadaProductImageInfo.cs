/*
 * Groups four attribute name and value pairs, a color thumbnail string and eight image slots so an
 * editor can bind to each one separately. Every setter stores the new value and raises
 * PropertyChanged with its own property name only when that value differs from the old one. No
 * property is computed from another, so each change notifies exactly one binding.
 */
using System;
using System.ComponentModel;
using JSON.GTA.ComponentModel;

namespace JSON.GTA.Lazada.Entity
{
    public class LazadaProductImageInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// The handler field is NonSerialized and reached through explicit add and remove
        /// accessors, so the subscribers are not part of the object's serialized state.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Invokes the attached handlers with this instance as sender. It does nothing when no
        /// handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// AttrName1 to AttrName4 and AttrValue1 to AttrValue4 form four independent pairs. Nothing
        /// links a name to its value, so setting one leaves its partner unchanged and raises only
        /// its own event.
        /// </summary>
        private string _attrName1;

        public string AttrName1
        {
            get { return _attrName1; }
            set
            {
                if (_attrName1 != value)
                {
                    _attrName1 = value;
                    OnPropertyChanged("AttrName1");
                }
            }
        }

        private string _attrValue1;

        public string AttrValue1
        {
            get { return _attrValue1; }
            set
            {
                if (_attrValue1 != value)
                {
                    _attrValue1 = value;
                    OnPropertyChanged("AttrValue1");
                }
            }
        }

        private string _attrName2;
        public string AttrName2
        {
            get { return _attrName2; }
            set
            {
                if (_attrName2 != value)
                {
                    _attrName2 = value;
                    OnPropertyChanged("AttrName2");
                }
            }
        }

        private string _attrValue2;
        public string AttrValue2
        {
            get { return _attrValue2; }
            set
            {
                if (_attrValue2 != value)
                {
                    _attrValue2 = value;
                    OnPropertyChanged("AttrValue2");
                }
            }
        }

        private string _attrName3;
        public string AttrName3
        {
            get { return _attrName3; }
            set
            {
                if (_attrName3 != value)
                {
                    _attrName3 = value;
                    OnPropertyChanged("AttrName3");
                }
            }
        }

        private string _attrValue3;
        public string AttrValue3
        {
            get { return _attrValue3; }
            set
            {
                if (_attrValue3 != value)
                {
                    _attrValue3 = value;
                    OnPropertyChanged("AttrValue3");
                }
            }
        }

        private string _attrName4;
        public string AttrName4
        {
            get { return _attrName4; }
            set
            {
                if (_attrName4 != value)
                {
                    _attrName4 = value;
                    OnPropertyChanged("AttrName4");
                }
            }
        }

        private string _attrValue4;
        public string AttrValue4
        {
            get { return _attrValue4; }
            set
            {
                if (_attrValue4 != value)
                {
                    _attrValue4 = value;
                    OnPropertyChanged("AttrValue4");
                }
            }
        }

        /// <summary>
        /// ColorThumbnail is a plain string kept apart from the image slots, and changing it raises
        /// only "ColorThumbnail".
        /// </summary>
        private string _colorThumbnail;
        public string ColorThumbnail
        {
            get { return _colorThumbnail; }
            set
            {
                if (_colorThumbnail != value)
                {
                    _colorThumbnail = value;
                    OnPropertyChanged("ColorThumbnail");
                }
            }
        }

        /// <summary>
        /// Image1 to Image8 are eight separate slots rather than a collection. Any slot may be
        /// null, and code that needs every image must read each slot in turn. Because
        /// LazadaProImage is a class, != uses reference comparison unless the type overloads the
        /// operator, so a new object with the same contents still raises the event.
        /// </summary>
        private LazadaProImage _image1;
        public LazadaProImage Image1
        {
            get { return _image1; }
            set
            {
                if (_image1 != value)
                {
                    _image1 = value;
                    OnPropertyChanged("Image1");
                }
            }
        }

        private LazadaProImage _image2;
        public LazadaProImage Image2
        {
            get { return _image2; }
            set
            {
                if (_image2 != value)
                {
                    _image2 = value;
                    OnPropertyChanged("Image2");
                }
            }
        }

        private LazadaProImage _image3;
        public LazadaProImage Image3
        {
            get { return _image3; }
            set
            {
                if (_image3 != value)
                {
                    _image3 = value;
                    OnPropertyChanged("Image3");
                }
            }
        }

        private LazadaProImage _image4;
        public LazadaProImage Image4
        {
            get { return _image4; }
            set
            {
                if (_image4 != value)
                {
                    _image4 = value;
                    OnPropertyChanged("Image4");
                }
            }
        }

        private LazadaProImage _image5;
        public LazadaProImage Image5
        {
            get { return _image5; }
            set
            {
                if (_image5 != value)
                {
                    _image5 = value;
                    OnPropertyChanged("Image5");
                }
            }
        }

        private LazadaProImage _image6;
        public LazadaProImage Image6
        {
            get { return _image6; }
            set
            {
                if (_image6 != value)
                {
                    _image6 = value;
                    OnPropertyChanged("Image6");
                }
            }
        }

        private LazadaProImage _image7;
        public LazadaProImage Image7
        {
            get { return _image7; }
            set
            {
                if (_image7 != value)
                {
                    _image7 = value;
                    OnPropertyChanged("Image7");
                }
            }
        }

        private LazadaProImage _image8;
        public LazadaProImage Image8
        {
            get { return _image8; }
            set
            {
                if (_image8 != value)
                {
                    _image8 = value;
                    OnPropertyChanged("Image8");
                }
            }
        }
    }
}
