/*
 * Holds the editable fields of one marketing watermark template for data binding. Every setter
 * writes only on a real change and raises PropertyChanged. The setters of StyleId, LogoTxt,
 * LogoImg and Discount also call OnCreateImage, so the owner can rebuild the preview through the
 * CreateImage delegate. Validation goes through IDataErrorInfo: the indexer checks TempName and
 * Discount, and Error joins their messages. Clone copies the values and both delegates into a new
 * instance.
 */
using System;
using System.Web;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.WatermarkTemplate
{
    public class WatermarkPromotion:INotifyPropertyChanged,IDataErrorInfo
    {
        /// <summary>
        /// The explicit add and remove accessors of the event below store handlers in this field,
        /// and [NonSerialized] keeps those subscribers out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 模板主键
        /// </summary>
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// 类型Id
        /// </summary>
        public int StyleId 
        {
            get { return _styleId; }
            set
            {
                if (_styleId != value)
                {
                    _styleId = value;
                    OnPropertyChanged("StyleId");
                    OnCreateImage();//切换类型后，重新生成预览图片
                }
            }
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string TempName 
        {
            get { return _tempName; }
            set
            {
                if (_tempName != value)
                {
                    _tempName = value;
                    OnPropertyChanged("TempName");
                }
            }
        }

        /// <summary>
        /// 文字内容
        /// </summary>
        public string LogoTxt
        {
            get { return _logoTxt; }
            set
            {
                if (_logoTxt != value)
                {
                    _logoTxt = value;
                    OnPropertyChanged("LogoTxt");
                    OnCreateImage();
                }
            }
        }

        /// <summary>
        /// 主题图片
        /// </summary>
        public string LogoImg
        {
            get { return _logoImg; }
            set
            {
                if (_logoImg != value)
                {
                    _logoImg = value;
                    OnPropertyChanged("LogoImg");
                    OnCreateImage();
                }
            }
        }

        /// <summary>
        /// 折扣
        /// </summary>
        public int? Discount 
        {
            get { return _discount; }
            set
            {
                // This is a lifted comparison on int?: null against null counts as equal, and null
                // against any number counts as a change.
                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged("Discount");
                    OnCreateImage();
                }
            }
        }

        /// <summary>
        /// 自定义图片路径【key：类型Id，value：图片路径】
        /// </summary>
        public Dictionary<int, string> Customs
        {
            get { return _customs; }
            set
            {
                // Compared by reference, so adding or removing entries in the current dictionary
                // raises no notification; only assigning a different dictionary does. Unlike the
                // image-related setters, this one does not call OnCreateImage.
                if (_customs != value)
                {
                    _customs = value;
                    OnPropertyChanged("Customs");
                }
            }
        }               

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Createtime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime Updatetime { get; set; }

        /// <summary>
        /// 获取生成营销图先关信息
        /// </summary>
        public Func<MarketingStyle> GetStyle;

        /// <summary>
        /// 生成图片触发
        /// </summary>
        public Action CreateImage;

        /// <summary>
        /// 触发生成图片
        /// </summary>
        public void OnCreateImage() {
            // Does nothing while CreateImage is unset, which is the case for a fresh instance and
            // during Clone's initializer until CreateImage is assigned.
            if (CreateImage != null)
            {
                CreateImage();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #region Member

        private int _id = 0;

        private int _styleId;

        private string _tempName;

        private string _logoTxt;

        private string _logoImg;

        private int? _discount;

        /// <summary>
        /// Starts as an empty dictionary, so Customs is non-null until a caller assigns null.
        /// </summary>
        private Dictionary<int, string> _customs=new Dictionary<int, string>();

        #endregion


        /// <summary>
        /// The object initializer runs its setters in the order written. StyleId, Discount, LogoImg
        /// and LogoTxt therefore change while the copy's CreateImage is still null, and no preview
        /// is generated. Customs is the same dictionary instance, so edits to it show in both
        /// objects. PropertyChanged subscribers are not copied.
        /// </summary>
        public WatermarkPromotion Clone() {
            return new WatermarkPromotion() 
            {
                TempName=this.TempName,
                StyleId=this.StyleId,
                Createtime=this.Createtime,
                Customs=this.Customs,
                Discount=this.Discount,
                LogoImg=this.LogoImg,
                LogoTxt=this.LogoTxt,
                Updatetime=this.Updatetime,
                Id=this.Id,
                CreateImage=this.CreateImage,
                GetStyle=this.GetStyle
            };
        }

        /// <summary>
        /// Joins the non-empty messages of both checks with CRLF. For example, a blank name with
        /// Discount 120 gives two lines, and an empty string means the object is valid.
        /// </summary>
        public string Error
        {
            get {
                    return string.Join("\r\n", new string[]{
                            this["TempName"]
                            ,
                            this["Discount"]
                    }.Where(o => !string.IsNullOrEmpty(o)));                
            }
        }


        public string this[string columnName]
        {
            get
            {

                // Any other column name falls through to the empty string, meaning no error.
                switch (columnName)
                {
                    case "TempName":
                        if (string.IsNullOrWhiteSpace(TempName))
                        {
                            return "模板名不能为空"; 
                        }
                        break;
                    // A null Discount passes both checks, because lifted comparisons with null are
                    // false. The accepted range is 0 to 99, so 99 passes and 100 fails.
                    case "Discount":
                        if (Discount < 0)
                        {
                            return "折扣不能小于零"; 
                        }
                        if (Discount >= 100)
                        {
                            return "折扣不能大于或等于100";
                        }
                        break;

                }

                return string.Empty;
            }
        }
    }
}
