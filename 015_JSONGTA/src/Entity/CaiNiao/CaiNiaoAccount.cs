/*
 * Holds one authorization account as a bindable object: an access token with an optional expiry,
 * an owner identifier, the granting party and a store account name. Every setter compares the
 * incoming value with the stored one and raises PropertyChanged only on a real change, so bound
 * views refresh once per edit and assigning the same value is silent. The event's backing field is
 * marked NonSerialized, which keeps subscribed handlers out of any binary serialization of the
 * object.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.CaiNiao
{
    /// <summary>
    /// 菜鸟授权账户 为了不便于copy屏蔽父类用到的属性
    /// </summary>
    public class CaiNiaoAccount : INotifyPropertyChanged
    {
        #region 属性改变事件
        /// <summary>
        /// 属性改变事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null test matters because invoking an event with no subscribers throws
            // NullReferenceException; with no listeners the change is simply not announced.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        private string _accessToken;
        /// <summary>
        /// 访问授权令牌
        /// </summary>
        public string AccessToken
        {
            get
            {
                return _accessToken;
            }
            set
            {
                // String inequality compares contents, not references, so writing an equal string
                // built elsewhere raises no notification, while going from null to an empty string
                // counts as a change.
                if (_accessToken != value)
                {
                    _accessToken = value;
                    this.OnPropertyChanged("AccessToken");
                }
            }
        }


        private DateTime? _expireDate;
        /// <summary>
        /// 到期时间
        /// </summary>
        public DateTime? ExpireDate
        {
            get
            {
                return _expireDate;
            }
            set
            {
                // This is a lifted comparison on DateTime?: two nulls are equal and null against
                // any date differs, so clearing an expiry notifies while re-assigning the same
                // instant does not.
                if (_expireDate != value)
                {
                    _expireDate = value;
                    this.OnPropertyChanged("ExpireDate");
                }
            }
        }

        private string _apiId;
        /// <summary>
        /// API授权拥有对象
        /// 主要是包含：
        ///1.会员ID
        ///2.平台+卖家账户
        ///3.阿里平台授权合作伙伴
        /// </summary>
        public string ApiId
        {
            get
            {
                return _apiId;
            }
            set
            {
                if (_apiId != value)
                {
                    _apiId = value;
                    this.OnPropertyChanged("ApiId");
                }
            }
        }

        private string _grantBy;
        /// <summary>
        /// 授权方
        /// 为阿里授权合作伙伴(异步赋值)
        /// </summary>
        public string GrantBy
        {
            get
            {
                return _grantBy;
            }
            set
            {
                if (_grantBy != value)
                {
                    _grantBy = value;
                    this.OnPropertyChanged("GrantBy");
                }
            }
        }

        private string _cnAccount;
        /// <summary>
        /// 菜鸟店铺账号
        /// </summary>
        public string CnAccount
        {
            get
            {
                return _cnAccount;
            }
            set
            {
                if (_cnAccount != value)
                {
                    _cnAccount = value;
                    this.OnPropertyChanged("CnAccount");
                }
            }
        }
    }
}
