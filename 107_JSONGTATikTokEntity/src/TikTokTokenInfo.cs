/*
 * Holds the authorization data for a seller: the access and refresh tokens with their expiry
 * values, an open ID, the seller name and base region, and a user type. Each property stores what
 * it is given and raises PropertyChanged only when the value differs. The class does no expiry
 * calculation or token refresh itself.
 */
namespace JSON.GTA.TikTok.Entity
{
    using JSON.GTA.Entity;

    /// <summary>
    /// 授权信息
    /// </summary>
    public class TikTokTokenInfo : NotifyPropertyBase
    {
        /// <summary>
        /// Plain backing fields. Nothing here validates or transforms them, so their meaning and
        /// units come from whatever code fills the object.
        /// </summary>
        private string _accessToken;
        private long _accessTokenExpireIn;
        private string _refreshToken;
        private long _refreshTokenExpireIn;
        private string _openId;
        private string _sellerName;
        private string _sellerBaseRegion;
        private int _userType;

        /// <summary>
        /// 授权Token
        /// </summary>
        public string AccessToken
        {
            get { return _accessToken; }
            set
            {
                if (_accessToken != value)
                {
                    _accessToken = value;
                    this.OnPropertyChanged(nameof(AccessToken));
                }
            }
        }

        /// <summary>
        /// Stored as a long exactly as assigned. This class never compares it with the current
        /// time, so callers decide when the access token counts as expired.
        /// </summary>
        public long AccessTokenExpireIn
        {
            get
            {
                return _accessTokenExpireIn;
            }
            set
            {
                if (_accessTokenExpireIn != value)
                {
                    _accessTokenExpireIn = value;
                    this.OnPropertyChanged(nameof(AccessTokenExpireIn));
                }
            }
        }

        /// <summary>
        /// Stored separately from AccessToken, so replacing one token raises a change only for that
        /// property.
        /// </summary>
        public string RefreshToken
        {
            get { return _refreshToken; }
            set
            {
                if (_refreshToken != value)
                {
                    _refreshToken = value;
                    this.OnPropertyChanged(nameof(RefreshToken));
                }
            }
        }

        /// <summary>
        /// Handled the same way as AccessTokenExpireIn, but kept as a separate value for the
        /// refresh token.
        /// </summary>
        public long RefreshTokenExpireIn
        {
            get
            {
                return _refreshTokenExpireIn;
            }
            set
            {
                if (_refreshTokenExpireIn != value)
                {
                    _refreshTokenExpireIn = value;
                    this.OnPropertyChanged(nameof(RefreshTokenExpireIn));
                }
            }
        }

        public string OpenId
        {
            get
            {
                return _openId;
            }
            set
            {
                if (_openId != value)
                {
                    _openId = value;
                    this.OnPropertyChanged(nameof(OpenId));
                }
            }
        }

        public string SellerName
        {
            get
            {
                return _sellerName;
            }
            set
            {
                if (_sellerName != value)
                {
                    _sellerName = value;
                    this.OnPropertyChanged(nameof(SellerName));
                }
            }
        }

        public string SellerBaseRegion
        {
            get
            {
                return _sellerBaseRegion;
            }
            set
            {
                if (_sellerBaseRegion != value)
                {
                    _sellerBaseRegion = value;
                    this.OnPropertyChanged(nameof(SellerBaseRegion));
                }
            }
        }

        /// <summary>
        /// UserType is a raw int, and this class maps it to no named values.
        /// </summary>
        public int UserType
        {
            get
            {
                return _userType;
            }
            set
            {
                if (_userType != value)
                {
                    _userType = value;
                    this.OnPropertyChanged(nameof(UserType));
                }
            }
        }
    }
}
