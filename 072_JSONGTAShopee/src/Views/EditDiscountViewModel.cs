/*
 * Backs a discount-editing screen. It loads an existing discount or a copy of one, or starts a
 * blank one, and exposes it as Discount. The view then adds products and removes items, and
 * UploadDiscount writes the changes back through MarketingBLL. The constructor fills Discount, and
 * every later method reads and changes that object. IsWait and WaitMessage report loading state to
 * the view through PropertyChanged. Throughout, whether Discount.DiscountId is above zero decides
 * between calling the server and making a purely local change. UploadDiscount compares each item's
 * current values with its Original* values to choose which calls to send.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Shopee.Views
{
    public class EditDiscountViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Subscriber list behind the explicit PropertyChanged accessors; the NonSerialized field
        /// target keeps handlers out of binary serialization of this object.
        /// </summary>
        [field: System.NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;        
        /// <summary>
        /// Every server read and write goes through this instance, which is supplied by the caller
        /// and never replaced.
        /// </summary>
        private readonly MarketingBLL _marketingBLL;
        private bool _isWait;
        private string _waitMessage;
        private DiscountInfo _discount;
        private SearchType _selectSearchType;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name; the null check skips the call when nothing
        /// has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// With a non-null info, Discount is filled later by the ThreadProxy work delegate, so it
        /// stays null until that completes. With null info, a blank DiscountInfo is set at once.
        /// isCopy only has an effect when info is given.
        /// </summary>
        public EditDiscountViewModel(MarketingBLL marketingBLL, DiscountInfo info, bool isCopy)
        {
            _marketingBLL = marketingBLL;
            if (info != null)
            {
                // The wait flag and message are set before the load starts, and the completion
                // callback clears both whether the load succeeded or failed.
                this.IsWait = true;
                this.WaitMessage = "正在加载活动数据，请稍后...";
                ThreadProxy.Execute(
                    () =>
                    {
                        // Only info.DiscountId is used; the full discount, including its items, is
                        // fetched again from the BLL.
                        var discountInfo = _marketingBLL.GetDiscount(info.DiscountId);
                        if (isCopy)
                        {
                            // Zeroing the id makes UploadDiscount create a new discount instead of
                            // updating the source one. It also makes DeleteItem remove items
                            // locally without calling the server.
                            discountInfo.DiscountId = 0;
                            if (discountInfo.ItemList.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var item in discountInfo.ItemList)
                                {
                                    // Items and variants are marked as new so that every later
                                    // check treats them as not yet on the server.
                                    item.IsNewAdd = true;
                                    if (item.HasMode)
                                    {
                                        foreach (var mode in item.ModeList)
                                        {
                                            mode.IsNewAdd = true;
                                        }
                                    }
                                }
                            }
                        }
                        this.Discount = discountInfo;
                    }, (result) =>
                    {
                        this.IsWait = false;
                        this.WaitMessage = string.Empty;
                        // Load errors are only shown in a message box; Discount is then left as it
                        // was, which is null for a freshly constructed instance.
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                    }, null);
            }
            else
            {
                this.Discount = new DiscountInfo();
            }
        }

        public bool IsWait
        {
            get
            {
                return this._isWait;
            }
            set
            {
                if (this._isWait != value)
                {
                    this._isWait = value;
                    this.OnPropertyChanged("IsWait");
                }
            }
        }

        public string WaitMessage
        {
            get
            {
                return this._waitMessage;
            }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        /// <summary>
        /// Setters here raise PropertyChanged only when the new value differs by !=, so assigning
        /// the same DiscountInfo again does not notify the view.
        /// </summary>
        public DiscountInfo Discount
        {
            get
            {
                return this._discount;
            }
            set
            {
                if (this._discount != value)
                {
                    this._discount = value;
                    this.OnPropertyChanged("Discount");
                }
            }
        }

        public SearchType SelectSearchType
        {
            get
            {
                return this._selectSearchType;
            }
            set
            {
                if (this._selectSearchType != value)
                {
                    this._selectSearchType = value;
                    this.OnPropertyChanged("SelectSearchType");
                }
            }
        }

        #region Delete


        /// <summary>
        /// Deletes each item in turn; a failed server delete for one item does not stop the rest.
        /// </summary>
        public void DelelteItems(DiscountItem[] items)
        {
            foreach (var item in items)
            {
                DeleteItem(item);
            }
        }

        /// <summary>
        /// Saved items on a saved discount are deleted on the server first and leave the list only
        /// if that call returns true. New items, and any item on an unsaved discount, are just
        /// removed from the list.
        /// </summary>
        public void DeleteItem(DiscountItem item)
        {
            if (Discount.DiscountId > 0 && !item.IsNewAdd)
            {
                if (_marketingBLL.DeleteDiscountItem(Discount.DiscountId, item))
                {
                    Discount.ItemList.RemoveForThread(item);
                }
            }
            else
            {
                Discount.ItemList.RemoveForThread(item);
            }
        }

        #endregion



        /// <summary>
        /// Turns selected products into discount items and appends them to Discount.ItemList. A
        /// product is skipped when an item with the same ItemId is already listed or when its Stock
        /// is zero or less. ProductId, and each variation's VariationId, must have a value, because
        /// .Value is read on them.
        /// </summary>
        public void SetDiscountProduct(List<ShopeeProduct> shopeeProducts)
        {
            // Replaces the list with a new collection whenever IsEmptyAndGreaterThanZero does not
            // hold, so later Contains and AddForThread calls have a collection to work on.
            if (!Discount.ItemList.IsEmptyAndGreaterThanZero())
            {
                Discount.ItemList = new ObservableCollection<DiscountItem>();
            }
            foreach (var product in shopeeProducts)
            {
                if (!Discount.ItemList.Contains(s => s.ItemId == product.ProductId.Value))
                {                    
                    if (product.Stock > 0)
                    {
                        var discountModel = new DiscountItem()
                        {
                            ImageUrl = product.Image,
                            ItemId = product.ProductId.Value,
                            ItemName = product.Subject,
                            Sku = product.Sku,
                            HasMode = product.IsVariation
                        };
                        if (product.IsVariation)
                        {
                            discountModel.ModeList = new ObservableCollection<DiscountVariant>();
                            foreach (var mode in product.Variations)
                            {
                                discountModel.ModeList.AddForThread(new DiscountVariant(discountModel)
                                {
                                    ModelId = mode.VariationId.Value,
                                    ModelName = string.Join(",", new List<string>() { mode.VariationValue1, mode.VariationValue2 }.Where(s => !string.IsNullOrWhiteSpace(s))),
                                    NormalStock = mode.Stock,
                                    OriginalPrice = mode.Price,
                                    Sku = mode.Sku
                                });
                            }
                            // SetInterval runs only after every variant has been added, so it sees
                            // the full ModeList.
                            discountModel.SetInterval();
                        }
                        else
                        {
                            // Products without variations keep price and stock on the item itself;
                            // products with variations keep them on each variant.
                            discountModel.OriginalPrice = product.Price;
                            discountModel.NormalStock = product.Stock;
                        }
                        // On a saved discount, new items must be flagged so that UploadDiscount
                        // sends them through AddDiscountItem. On an unsaved discount, all items
                        // are added together when the discount is created.
                        if (this.Discount.DiscountId > 0)
                        {
                            discountModel.IsNewAdd = true;
                        }
                        Discount.ItemList.AddForThread(discountModel);
                    }
                }
            }
        }

        /// <summary>
        /// Saves Discount and returns true only if every server call made along the way succeeds. A
        /// saved discount is updated, then its items are synced. An unsaved one is created, and all
        /// its items are added in one call.
        /// </summary>
        public bool UploadDiscount()
        {
            if (this.Discount.DiscountId > 0)
            {
                var result = true;
                // If the discount header fails to update, no item calls are made and the method
                // falls through to return false.
                if (_marketingBLL.UpdateDiscount(Discount))
                {
                    //添加
                    var newItems = Discount.ItemList.Where(s => s.IsNewAdd).ToList();
                    if (newItems.IsEmptyAndGreaterThanZero())
                    {
                        if (!_marketingBLL.AddDiscountItem(Discount.DiscountId, newItems))
                        {
                            result = false;
                        }
                    }

                    var addItemList = new List<DiscountItem>();
                    var deleteItemList = new List<DiscountItem>();
                    var addAndDeleteItemList = new List<DiscountItem>();

                    // updateItems is a deferred LINQ query, so each foreach, setResult lookup and
                    // error pass below filters again using the IsNewAdd values current at that
                    // moment.
                    var updateItems = Discount.ItemList.Where(s => !s.IsNewAdd && !newItems.Contains(i => i.ItemId == s.ItemId));
                    foreach (var item in updateItems)
                    {
                        if (item.HasMode)
                        {
                            var addModeList = new List<DiscountVariant>();
                            var deleteModeList = new List<DiscountVariant>();
                            var addAndDeleteModeList = new List<DiscountVariant>();

                            // Sorts each variant by state. A saved variant that is now disabled is
                            // only deleted, and a new variant that is enabled is only added. A
                            // changed promotion stock on a saved variant means delete and then
                            // add. A changed promotion price alone goes to update. New disabled
                            // variants and unchanged saved ones produce no call.
                            foreach (var mode in item.ModeList)
                            {
                                if (!mode.IsEnable && !mode.IsNewAdd)
                                {
                                    deleteModeList.Add(mode);//已参加的活动将规格变为不参加活动，只进行删除
                                }
                                else if (mode.IsNewAdd && mode.IsEnable)
                                {
                                    addModeList.Add(mode);//没参加的活动将规格选择参加，只进行添加
                                }
                                else if (!mode.IsNewAdd && mode.OriginalPromotionStock != mode.PromotionStock)
                                {
                                    deleteModeList.Add(mode);//修改规格活动中的数据，需要删除再添加
                                    addModeList.Add(mode);
                                }
                                else if (!mode.IsNewAdd && mode.PromotionPrice != mode.OriginalPromotionPrice)
                                {
                                    addAndDeleteModeList.Add(mode);//修改价格是直接修改
                                   
                                }
                            }
                            // When no variant is being added or updated but the item's purchase
                            // limit changed, one variant is put on the update list. The new
                            // PurchaseLimit travels on the wrapper item, so it would otherwise
                            // reach no call.
                            if (!addModeList.IsEmptyAndGreaterThanZero() && !addAndDeleteModeList.IsEmptyAndGreaterThanZero() && item.OriginalLimitStock != item.PurchaseLimit)
                            {
                                // The variant picked is the first one in ModeList that is not
                                // being deleted. For example, with A deleted, B unchanged and the
                                // limit changed from 2 to 5, B is sent for update. If every
                                // variant is being deleted, none is picked.
                                if (deleteModeList.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (DiscountVariant mode in item.ModeList)
                                    {
                                        if (deleteModeList.FirstOrDefault(s => s.ModelId == mode.ModelId) == null)
                                        {
                                            addAndDeleteModeList.Add(mode);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    addAndDeleteModeList.Add(item.ModeList[0]);
                                }
                            }
                            // Each wrapper carries only ItemId, HasMode, PurchaseLimit and the
                            // chosen subset of variants, so each BLL call receives only the
                            // variants that belong to it.
                            if (addModeList.IsEmptyAndGreaterThanZero())
                            {
                                addItemList.Add(new DiscountItem()
                                {
                                    ModeList = new ObservableCollection<DiscountVariant>(addModeList),
                                    ItemId = item.ItemId,
                                    HasMode = item.HasMode,
                                    PurchaseLimit = item.PurchaseLimit
                                });
                            }
                            if (deleteModeList.IsEmptyAndGreaterThanZero())
                            {
                                deleteItemList.Add(new DiscountItem() { ModeList = new ObservableCollection<DiscountVariant>(deleteModeList), ItemId = item.ItemId, HasMode = item.HasMode, PurchaseLimit = item.PurchaseLimit });
                            }
                            if (addAndDeleteModeList.IsEmptyAndGreaterThanZero())
                            {
                                addAndDeleteItemList.Add(new DiscountItem() { ModeList = new ObservableCollection<DiscountVariant>(addAndDeleteModeList), ItemId = item.ItemId, HasMode = item.HasMode, PurchaseLimit = item.PurchaseLimit });
                            }
                        }
                        else
                        {
                            // For an item without variants, a change of promotion stock is sent as
                            // a delete followed by an add of the same item. A change of limit or
                            // price alone is sent as an update.
                            if (item.OriginalPromotionStock != item.PromotionStock)//修改时限数量
                            {
                                deleteItemList.Add(item);
                                addItemList.Add(item);
                            }
                            else if (item.OriginalLimitStock != item.PurchaseLimit || item.PromotionPrice != item.OriginalPromotionPrice)
                            {
                                addAndDeleteItemList.Add(item);
                            }
                        }
                    }

                    // Deletes run before adds, so an entry that is in both lists because its stock
                    // changed is removed before it is added again. Each item is deleted in its own
                    // call, and a failure is recorded without stopping the others.
                    if (deleteItemList.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in deleteItemList)
                        {
                            if (!_marketingBLL.DeleteDiscountItem(Discount.DiscountId, item))
                            {
                                result = false;
                            }
                        }
                    }
                    if (addItemList.IsEmptyAndGreaterThanZero())
                    {
                        if (!_marketingBLL.AddDiscountItem(Discount.DiscountId, addItemList))
                        {
                            result = false;
                        }
                        // setResult copies the outcome of the batch back onto the items the view
                        // shows, which updateItems finds again by ItemId.
                        setResult(addItemList, updateItems);
                    }
                    if (addAndDeleteItemList.IsEmptyAndGreaterThanZero())
                    {
                        if (!_marketingBLL.UpdateDiscountItem(Discount.DiscountId, addAndDeleteItemList))
                        {
                            result = false;
                        }
                        setResult(addAndDeleteItemList, updateItems);
                    }

                    // After any failure, each item with variants that has variant-level
                    // UploadFailMessage values gets a summary message with their count; for
                    // example, two failing variants give a count of 2.
                    if (!result)
                    {
                        foreach (var item in updateItems)
                        {
                            if (item.HasMode)
                            {
                                var errorItems = item.ModeList.Where(s => !string.IsNullOrWhiteSpace(s.UploadFailMessage));
                                if (errorItems.IsEmptyAndGreaterThanZero())
                                {
                                    item.UploadFailMessage = string.Format("有{0}个规格更新失败，请编辑查看", errorItems.Count());
                                }
                            }
                        }
                    }
                    return result;
                }
            }
            else
            {
                // AddDiscount returns the new id, and a value of zero or less is treated as
                // failure.
                var discountId = this._marketingBLL.AddDiscount(Discount);
                if (discountId > 0)
                {
                    // The id is stored before the items are added, so if adding items fails, a
                    // later call takes the update branch instead of creating the discount again.
                    Discount.DiscountId = discountId;

                    return this._marketingBLL.AddDiscountItem(Discount.DiscountId, Discount.ItemList.ToList());
                }
            }
            return false;
        }

        /// <summary>
        /// For each wrapper sent to the server, finds the shown item with the same ItemId in
        /// upItems and copies back OriginalLimitStock and IsNewAdd. It then copies, per variant
        /// matched by ModelId, the fail message, original promotion price and stock, and IsNewAdd.
        /// For items without variants, only the item's UploadFailMessage is copied.
        /// </summary>
        private static void setResult(List<DiscountItem> items, IEnumerable<DiscountItem> upItems)
        {
            foreach (var item in items)
            {
                var upItem = upItems.FirstOrDefault(s => s.ItemId == item.ItemId);

                upItem.OriginalLimitStock = item.OriginalLimitStock;
                upItem.IsNewAdd = item.IsNewAdd;

                if (upItem.HasMode)
                {
                    foreach (var mode in item.ModeList)
                    {
                        var upMode = upItem.ModeList.FirstOrDefault(s => s.ModelId == mode.ModelId);

                        upMode.UploadFailMessage = mode.UploadFailMessage;
                        upMode.OriginalPromotionPrice = mode.OriginalPromotionPrice;
                        upMode.OriginalPromotionStock = mode.OriginalPromotionStock;
                        upMode.IsNewAdd = mode.IsNewAdd;
                    }
                }
                else
                {
                    upItem.UploadFailMessage = item.UploadFailMessage;
                }
            }
        }

        /// <summary>
        /// Only a saved discount is deleted on the server, sent as a one-element list. An unsaved
        /// one has nothing to delete, so the method returns true.
        /// </summary>
        public bool DeleteDiscount()
        {
            if (Discount.DiscountId > 0)
            {
                return this._marketingBLL.DeleteDiscount(new List<DiscountInfo>() { this.Discount });
            }
            return true;
        }
    }
}
