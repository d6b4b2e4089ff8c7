/*
 * Holds the scores and word lists of a title diagnosis as bindable properties. Each setter stores
 * a value and raises PropertyChanged only when the value differs, so bound views refresh only on
 * real changes. Color and DiagnosisDetails are computed on read from TotalScore and
 * LanguageQualityScore and raise no notification of their own. LanguageQualityScore is normalised
 * through ToInt when set. ToArry and ToBool are formatting helpers for arrays and flags.
 */
using JSON.GTA.Entity;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace JSON.GTA.MelroDex
{
    public class DiagnosisTitle : INotifyPropertyChanged
    {
        #region  属性字段

        /// <summary>
        /// Backing delegate for PropertyChanged. It is marked NonSerialized so that subscribed
        /// handlers are excluded from the object's serialized fields.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private String _AllUppercaseWords;

        private Boolean _ContainCoreClasses;

        private string _DisableWordList;

        private string _DuplicateWordList;

        private String _LanguageQualityScore;

        private string _NoFirstUppercaseWordList;
        private Boolean _OverLength_limit;
        private Int32 _TotalScore;

        private string _SpellErrorWordList;

        /// <summary>
        /// The explicit add and remove accessors route subscriptions into the private delegate,
        /// which OnPropertyChanged invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add {_propertyChanged += value; }
            remove {_propertyChanged -= value;}
        }

        /// <summary>
        /// Raises PropertyChanged for the given name and does nothing when there are no
        /// subscribers. The string must match the property name exactly for bindings to react.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string AllUppercaseWords
        {
            get
            {
                return _AllUppercaseWords;
            }

            set
            {
                if (_AllUppercaseWords != value)
                {
                    _AllUppercaseWords = value;
                    OnPropertyChanged("AllUppercaseWords");
                }
            }
        }

        public bool ContainCoreClasses
        {
            set
            {
                if (_ContainCoreClasses != value)
                {
                    _ContainCoreClasses = value;
                    OnPropertyChanged("ContainCoreClasses");
                }
            }
            get
            {
                return _ContainCoreClasses;
            }
        }

        public string DisableWordList
        {
            get { return _DisableWordList; }
            set
            {
                if (_DisableWordList != value)
                {
                    _DisableWordList = value;
                    OnPropertyChanged("DisableWordList");
                }
            }
        }

        public string DuplicateWordList
        {
            set
            {
                if (_DuplicateWordList != value)
                {
                    _DuplicateWordList = value;
                    OnPropertyChanged("DuplicateWordList");
                }
            }
            get
            {
                return _DuplicateWordList;
            }
        }

        /// <summary>
        /// The setter compares the normalised value, not the raw one. Setting "4.5" stores "4", and
        /// a later set of "4.8" raises no event because it also reduces to "4". Passing null throws
        /// inside ToInt, because Trim is called on the value.
        /// </summary>
        public string LanguageQualityScore
        {
            set
            {
                if (_LanguageQualityScore != ToInt(value))
                {
                    _LanguageQualityScore = ToInt(value);
                    OnPropertyChanged("LanguageQualityScore");
                }
            }
            get
            {
                return _LanguageQualityScore;
            }
        }

        public string NoFirstUppercaseWordList
        {
            set
            {
                if (_NoFirstUppercaseWordList != value)
                {
                    _NoFirstUppercaseWordList = value;
                    OnPropertyChanged("NoFirstUppercaseWordList");
                }
            }
            get
            {
                return _NoFirstUppercaseWordList;
            }
        }

        public bool OverLength_limit
        {
            set
            {
                if (_OverLength_limit != value)
                {
                    _OverLength_limit = value;
                    OnPropertyChanged("OverLength_limit");
                }
            }
            get
            {
                return _OverLength_limit;
            }
        }

        /// <summary>
        /// TotalScore also drives Color through the thresholds below, but changing it raises only
        /// the "TotalScore" notification.
        /// </summary>
        public Int32 TotalScore
        {
            set
            {
                if (_TotalScore != value)
                {
                    _TotalScore = value;
                    OnPropertyChanged("TotalScore");
                }
            }
            get
            {
                return _TotalScore;
            }
        }

        public string SpellErrorWordList
        {
            set
            {
                if (_SpellErrorWordList != value)
                {
                    _SpellErrorWordList = value;
                    OnPropertyChanged("SpellErrorWordList");
                }
            }
            get
            {
                return _SpellErrorWordList;
            }
        }

        /// <summary>
        /// Maps the total score to a colour string. A score of 90 or more returns "#6Ac996", 70 to
        /// 89 returns "red", and anything lower returns "#A9191e". For example, a score of 75
        /// returns "red".
        /// </summary>
        public string Color
        {
            get
            {
                if (TotalScore >= 90)
                {
                    return "#6Ac996";
                }
                else if (TotalScore >= 70)
                {
                    return "red";
                }
                else
                {
                    return "#A9191e";
                }
            }
        }

        /// <summary>
        /// Produces a single labelled line holding the language quality score, ending in CRLF. An
        /// unset score leaves nothing after the label.
        /// </summary>
        public string DiagnosisDetails
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                return sb.Append("语言质量分(0-5)：" + LanguageQualityScore + "\r\n").ToString();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows only the labelled total score with a trailing CRLF, for example a score of 85
        /// becomes the label followed by "85".
        /// </summary>
        public override string ToString()
        {
            return "诊断分数：" + TotalScore + "\r\n";
        }

        /// <summary>
        /// Joins the array with commas when IsEmptyAndGreaterThanZero reports true for it, so
        /// {"a","b"} gives "a,b". Otherwise it returns null.
        /// </summary>
        public string ToArry(string[] strs)
        {
            if (strs.IsEmptyAndGreaterThanZero())
            {
                return string.Join(",", strs);
            }
            return null;
        }

        /// <summary>
        /// Renders a flag as the Chinese words for yes and no.
        /// </summary>
        public string ToBool(Boolean judge)
        {
            return judge ? "是" : "否";
        }

        /// <summary>
        /// The pattern ^[\d] matches a single character, so only the first digit survives. " 4.5 "
        /// trims to "4.5" and returns "4", "12" returns "1", and text that does not start with a
        /// digit returns an empty string.
        /// </summary>
        public string ToInt(string str)
        {
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^[\d]");//正则表达式：开头必须为数字
            System.Text.RegularExpressions.Match m = r.Match(str.Trim());//需要匹配的字符串
            return m.Value;
        }

        #endregion

        public DiagnosisTitle()
        {
        }
    }
}
