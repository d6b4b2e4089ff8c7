/*
 * Holds a shop's identity and name and asks an outside handler to perform login through the static
 * RequireLogin event, so one subscriber serves every instance. RaiseLoginEvent builds the event
 * arguments around this object, runs the handlers and returns the Result they left on the
 * arguments; with no subscriber it returns false without asking anyone.
 */
using System;

namespace JSON.GTA.Entity.CaiNiao
{
    /// <summary>
    /// 菜鸟登录入口
    /// </summary>
    public class CaiNiaoLogin
    {
        public CaiNiaoLogin(string shopIdentity, string shopName) 
        {
            this.ShopIdentity = shopIdentity;
            this.ShopName = shopName;
        }

        /// <summary>
        /// 请求登录授权
        /// </summary>
        public static event EventHandler<RequireCaiNiaoLoginEventArgs> RequireLogin;

        public bool RaiseLoginEvent()
        {
            var e = new RequireCaiNiaoLoginEventArgs(this);
            if (RequireLogin != null)
            {
                RequireLogin(this, e);
                return e.Result;
            }
            return false;
        }

        /// <summary>
        /// 店铺标识
        /// </summary>
        public string ShopIdentity
        {
            get;
            private set;
        }

        /// <summary>
        /// 店铺名
        /// </summary>
        public string ShopName
        {
            get;
            private set;
        }
        /// <summary>
        /// 授权账户集合
        /// </summary>
        public CaiNiaoAccount[] CaiNiaoAccounts
        {
            set;
            get;
        }
    }
}
