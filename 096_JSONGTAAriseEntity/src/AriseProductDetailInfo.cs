/*
 * Holds a product's detail text for one locale and raises a WebDetail change notice through
 * NotifyPropertyBase.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    public class AriseProductDetailInfo : NotifyPropertyBase
    {
        /// <summary>
        /// 语言小写标示
        /// </summary>
        public LocaleType Locale { get; set; }

        private string _webDetail;

        /// <summary>
        /// 产品详情介绍
        /// </summary>
        public string WebDetail
        {
            get { return _webDetail; }
            set
            {
                // Assigning a string equal to the current one raises no notice.
                if (_webDetail != value)
                {
                    _webDetail = value;
                    OnPropertyChanged("WebDetail");
                }
            }
        }
    }
}
