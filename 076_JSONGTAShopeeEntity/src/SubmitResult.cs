/*
 * Tracks one shop's submission: a task id, status and message layered on the shop identity from
 * CnscShopInfo, with change notification through the inherited OnPropertyChanged. ToString gives a
 * readable region-and-shop label.
 */
#region

using JSON.GTA.API.Contract;

#endregion

namespace JSON.GTA.Shopee.Entity {
    public class SubmitResult : CnscShopInfo {
        private long _taskId;
        private SubmitStatus _status;
        private string _message;

        public SubmitResult(long shopId, string shopRegion) {
            ShopId = shopId;
            ShopRegion = shopRegion;
            // Every new result starts in Wait; the shop id and region come from the caller.
            Status = SubmitStatus.Wait;
        }

        public long TaskId {
            get {
                return _taskId;
            }
            set {
                if(_taskId != value) {
                    _taskId = value;
                    OnPropertyChanged("TaskId");
                }
            }
        }

        public SubmitStatus Status {
            get {
                return _status;
            }
            set {
                if(_status != value) {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        public string Message {
            get {
                return _message;
            }
            set {
                if(_message != value) {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public override string ToString() {
            // Matches associated shops by Shopee type and a ShopIdentity equal to ShopId as text.
            // With a match, region 'SG' and nickname 'Alpha' give 'SG-Alpha'; without one, shop
            // 123 gives 'SG-123'.
            var shop = AppContext.AssociatedShops.FirstOrDefaultForThread(s => s.ShopType == ShopType.Shopee &&
                                                                               s.ShopIdentity == ShopId.ToString());
            if(shop != null) {
                return ShopRegion + "-" + shop.Nickname;
            }

            return string.Format("{0}-{1}", ShopRegion, ShopId);
        }
    }
}
