 /*
  * Pairs a product title with the locale it is written in, raising a change notification through
  * NotifyPropertyBase when Subject or Locale receives a different value.
  */
 using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 产品标题
    /// </summary>
    public class AriseProductSubject:NotifyPropertyBase
    {
        /// <summary>
        /// 标题
        /// </summary>
        private string _subject;
        /// <summary>
        /// 标题
        /// </summary>
        public string Subject
        {
            get { return this._subject; }
            set
            {
                // Strings compare by content here. Reassigning an equal title raises nothing,
                // while replacing a title with null does notify.
                if (this._subject != value)
                {
                    this._subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }
        /// <summary>
        /// 地区语言
        /// </summary>
        private LocaleType _locale;
        /// <summary>
        /// 地区语言
        /// </summary>
        public LocaleType Locale
        {
            get { return this._locale; }
            set
            {
                if (this._locale != value)
                {
                    this._locale = value;
                    OnPropertyChanged("Locale");
                }
            }
        }
    }
}
