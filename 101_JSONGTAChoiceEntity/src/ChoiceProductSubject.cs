/*
 * Pairs a product title with the locale it is written for, and raises a change notification
 * whenever either value actually changes.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceProductSubject : NotifyPropertyBase
    {
        #region
        private string _subject;
        /// <summary>
        /// 阿里标题
        /// </summary>
        public string Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                // Strings compare by text here, so setting the same title again stays silent.
                if (this._subject != value)
                {
                    this._subject = value;
                    OnPropertyChanged("Subject");
                }
            }
        }
        #endregion

        #region
        private Locale _locale;
        /// <summary>
        /// 标题本地化类型
        /// </summary>
        public Locale Locale
        {
            get
            {
                return _locale;
            }
            set
            {
                if (this._locale  != value)
                {
                    this._locale  = value;
                    OnPropertyChanged("Locale");
                }
            }
        }
        #endregion
    }
}
