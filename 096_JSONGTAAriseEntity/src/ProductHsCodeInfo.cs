/*
 * Stores a customs code and its description as an observable pair, raising PropertyChanged only
 * when a value actually changes. Handlers live in a field excluded from serialization and are
 * combined and removed by hand in the event accessors. ToString returns Text, so the object
 * displays as its description, or as null when no text is set. AriseProduct holds one of these,
 * sets it to null when a positive category changes, and copies both fields into a new instance
 * when cloned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Verification;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    ///  产品的海关编码
    /// </summary>
    public class ProductHsCodeInfo : INotifyPropertyChanged
    {
        [NonSerialized()]
        PropertyChangedEventHandler _propertyChanged;

        private string _hsCode;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged = Delegate.Combine(_propertyChanged, value) as PropertyChangedEventHandler;
            }
            remove
            {
                _propertyChanged = Delegate.Remove(_propertyChanged, value) as PropertyChangedEventHandler;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// 海关编码
        /// </summary>
        public string HsCode
        {
            get { return _hsCode; }
            set
            {
                if (_hsCode != value)
                {
                    _hsCode = value;
                    OnPropertyChanged("HsCode");
                }
            }
        }


        private string _text;
        /// <summary>
        /// 海关编码描述
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    OnPropertyChanged("Text");
                }
            }
        }


        public override string ToString()
        {
            return Text;
        }
    }
}
