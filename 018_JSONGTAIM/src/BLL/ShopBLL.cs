/*
 * Holds the shop list for the chat client as a single shared instance whose properties raise
 * change notifications for bound views. GetShops is the central reload. It fetches IM shops from
 * the backend client, converts them to ImShopInfo, raises RefreshShopFilter and rebuilds the
 * platform filter names. Adding or refreshing a shop first needs GetAuthUrl or RefreshShopUrl to
 * set GuidCache. After the user logs in, AddShop or RefreshShop read the authorization code stored
 * under that GUID, pass it to LazadaApi.ShopAuth, save the result and reload. Delete and rename
 * also reload, but only after the backend reports success.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.IM.API;
using JSON.GTA.IM.Model;
using JSON.GTA.BasicLibrary;
using System.Collections.ObjectModel;
using JSON.GTA.BLL.Base;
using System.Linq;
using JSON.GTA.BLL;
using ShopInfo = JSON.GTA.IM.Model.ShopInfo;

namespace JSON.GTA.IM.BLL
{
    /// <summary>
    /// 商店操作
    /// </summary>
    public class ShopBLL : BLLBase
    {
        /// <summary>
        /// The single shared instance, created on first CreateInstance.
        /// </summary>
        private static ShopBLL _shopBll = null;

        /// <summary>
        /// Guards creation so concurrent first calls still build one instance.
        /// </summary>
        private static object instanceLock = new object();

        /// <summary>
        /// One API wrapper is reused for every authorization call.
        /// </summary>
        private readonly LazadaApi _lazadaApi;

        private ObservableCollection<ImShopInfo> _shopInfos;

        private bool _isWaiting;

        private string _waitMessage;

        private List<string> _shopTypes;

        /// <summary>
        /// Starts on the same "全部" entry that GetShops puts first in ShopTypes.
        /// </summary>
        private string _selectShopType = "全部";

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private ShopBLL()
        {
            // The constructor is private, so instances come only from CreateInstance.
            _lazadaApi = new LazadaApi();
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        /// <returns></returns>
        public static ShopBLL CreateInstance()
        {
            // The null check and the assignment happen under the lock, so two threads cannot both
            // create an instance.
            lock (instanceLock)
            {
                if (_shopBll == null)
                {
                    _shopBll = new ShopBLL();
                }
            }

            return _shopBll;
        }

        /// <summary>
        /// 店铺
        /// </summary>
        public ObservableCollection<ImShopInfo> ShopInfos
        {
            get { return _shopInfos; }
            set
            {
                // Notifies only when the reference changes; adding items to the existing
                // collection does not raise this property's change.
                if (_shopInfos != value)
                {
                    _shopInfos = value;
                    OnPropertyChanged("ShopInfos");
                }
            }
        }

        /// <summary>
        /// 是否等待
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        /// <summary>
        /// 等待提示
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// 商店分类
        /// </summary>
        public List<string> ShopTypes
        {
            get { return _shopTypes; }
            set
            {
                if (_shopTypes != value)
                {
                    _shopTypes = value;
                    OnPropertyChanged("ShopTypes");
                }
            }
        }

        /// <summary>
        /// 选择类型
        /// </summary>
        public string SelectShopType
        {
            get { return _selectShopType; }
            set
            {
                if (_selectShopType != value)
                {
                    _selectShopType = value;
                    OnPropertyChanged("SelectShopType");
                }
            }
        }
        /// <summary>
        /// 刷新筛选
        /// </summary>
        public event EventHandler RefreshShopFilter;
        /// <summary>
        /// 获取所有可用的店铺
        /// </summary>
        /// <returns></returns>
        public void GetShops()
        {
            // A new collection is assigned on each reload, so bindings are notified of the
            // replacement before shops are added.
            ShopInfos = new ObservableCollection<ImShopInfo>();

            // Only shops of type IM are requested.
            List<ShopInfo> shops = ApiClient.GetImShopClient().GetShopList(new QueryShopInfo { ShopType = ShopTypeEnum.IM });
            if (shops.IsEmptyAndGreaterThanZero() )
            {
                foreach (var item in shops)
                {
                    // Items are appended through AddForThread rather than Add.
                    ShopInfos.AddForThread(setShopConverter(item));
                }
            }
            // Raised with a null sender and null args once the list is filled, so listeners must
            // not rely on either.
            RefreshShopFilter?.Invoke(null,null);
            // Builds the filter list from distinct platform display names, with "全部" in front. For
            // Lazada, Lazada and Shopee shops, the result is "全部" followed by the two platform
            // names.
            var names= ShopInfos.Select(s => s.ShopPlatform.GetDisplayName()).Distinct().Select(s=>s).ToList();
            names.Insert(0, "全部");
            ShopTypes = names;
        }
        /// <summary>
        /// Copies only the fields the client uses; refresh tokens and seller ids are not carried
        /// over.
        /// </summary>
        private ImShopInfo setShopConverter(ShopInfo shop)
        {
            return new ImShopInfo
            {
                AccessToken = shop.AccessToken,
                ShopId = shop.ShopId,
                ShopIdentity = shop.ShopIdentity,
                ShopName = shop.ShopName,
                ShopPlatform = ShopTypeConverter(shop.ShopPlatform),
                ShopSite = shop.ShopSite,
                ExpiresTime = shop.ExpiresTime
            };
        }
        /// <summary>
        /// 平台转换
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private ShopType ShopTypeConverter(PlatformType type)
        {
            // Any platform not listed falls back to ALI1688, the same result as Ali.
            switch (type)
            {
                case PlatformType.Ali:
                    return ShopType.ALI1688;
                case PlatformType.Lazada:
                    return ShopType.Lazada;
                case PlatformType.momo:
                    return ShopType.momo;
                case PlatformType.Shopee:
                    return ShopType.Shopee;
                default:
                    return ShopType.ALI1688;
            }
        }
        /// <summary>
        /// 获取授权码
        /// </summary>
        public Guid GuidCache { get; set; }

        /// <summary>
        /// 获取授权路径
        /// </summary>
        /// <returns></returns>
        public string GetAuthUrl()
        {
            // A new GUID per request means a code stored under an earlier GUID is no longer found.
            GuidCache = Guid.NewGuid();
            return _lazadaApi.GetAuthUrl(GuidCache);
        }
        /// <summary>
        /// 添加店铺授权
        /// </summary>
        /// <param name="shopName"></param>
        /// <returns></returns>
        public bool AddShop(string shopName)
        {
            // The backend holds the code that the login callback delivered under GuidCache. A
            // blank code means the login never completed, and an exception is thrown.
            string authCode = ApiClient.GetImShopClient().GetAuthorizationCode(GuidCache.ToString());
            if (string.IsNullOrWhiteSpace(authCode))
            {
                throw new Exception("店铺未登陆，请检查是否完成登陆并显示授权成功！");
            }
            try
            {
                // One authorization can cover several countries, and each becomes its own shop.
                var shops = _lazadaApi.ShopAuth(authCode);
                foreach (ShopInfo shopInfo in shops)
                {
                    // Names become site plus the given name; site "TH" and name "Store" give
                    // "TH-Store".
                    shopInfo.ShopName = $"{shopInfo.ShopSite}-{shopName}";
                    // The seller id is stored as ShopIdentity, which RefreshShop later matches
                    // against.
                    shopInfo.ShopIdentity = shopInfo.SellerId;
                    shopInfo.ShopType = ShopTypeEnum.IM;
                    // Records the logged-in account as the shop's member.
                    shopInfo.MemberName = AppContext.OnlineAccount.Account;
                    ApiClient.GetImShopClient().AddShop(shopInfo);
                }
                // Reloads so the new shops appear in ShopInfos and ShopTypes.
                GetShops();
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 获取授权路径
        /// </summary>
        /// <param name="site"></param>
        /// <returns></returns>
        public string RefreshShopUrl(string site)
        {
            // Replaces GuidCache just as GetAuthUrl does, so RefreshShop must follow this call.
            GuidCache = Guid.NewGuid();
            return _lazadaApi.GetRefreshAuthUrl(GuidCache,site);
        }
        /// <summary>
        /// 刷新授权码
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public bool RefreshShop(ImShopInfo shop)
        {
            string authCode = ApiClient.GetImShopClient().GetAuthorizationCode(GuidCache.ToString());
            if (string.IsNullOrWhiteSpace(authCode))
            {
                throw new Exception("店铺未登陆，请检查是否完成登陆并显示授权成功！");
            }
            try
            {
                var shops = _lazadaApi.ShopAuth(authCode);
                // Picks the authorized country whose seller id matches the existing shop. A login
                // with another account finds none and throws.
                var newShop = shops.FirstOrDefault(s=>s.SellerId==shop.ShopIdentity);
                if (newShop != null)
                {
                    // Keeps the stored ShopId so the update overwrites the existing record instead
                    // of creating one.
                    newShop.ShopId = shop.ShopId;
                    ApiClient.GetImShopClient().UpdateShop(newShop);
                    GetShops();
                    return true;
                }
                else
                {
                    throw new Exception("未找到当前账号的授权信息，请检查登陆的账号是否正确");
                }                
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 删除授权
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="shopIdentity"></param>
        public bool DeleteShop(int shopId, string shopIdentity)
        {
            // The list is reloaded only when the backend confirms the deletion.
            bool deleted = ApiClient.GetImShopClient().DeleteShop(shopId, shopIdentity);
            if (deleted)
            {
                GetShops();
            }
            return deleted;
        }
        /// <summary>
        /// 编辑店铺名称
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool UpdateShopName(int shopId, string name)
        {
            // As with delete, the list is reloaded only after the rename succeeds.
            bool renamed = ApiClient.GetImShopClient().UpdateShopName(shopId, name);
            if (renamed)
            {
                GetShops();
            }
            return renamed;
        }
        /// <summary>
        /// Any shop type other than Shopee is queried as Lazada.
        /// </summary>
        public ImShopInfo GetShopByShopId(string sellerId, ShopType shopType)
        {
            PlatformType platformType = PlatformType.Lazada;
            if (shopType == ShopType.Shopee)
            {
                platformType = PlatformType.Shopee;
            }
            var shopInfo= ApiClient.GetImShopClient().QueryShopByShopId(sellerId,platformType);
            if (shopInfo != null)
            {
                var shop = setShopConverter(shopInfo);
                // Appends the found shop to the current list without a full reload, then raises
                // the filter refresh; ShopTypes is not rebuilt here.
                ShopInfos.AddForThread(shop);
                RefreshShopFilter?.Invoke(null, null);
                return shop;
            }
            // Null when the backend has no shop for that seller id and platform.
            return null;
        }
    }
}
