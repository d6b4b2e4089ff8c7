/*
 * Holds one warehouse's stock for a SKU and validates it through IDataErrorInfo. Stock starts at
 * 999, and the setter stores any int unchanged, so out-of-range values are kept and only reported
 * through the indexer.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.TikTok.Entity
{
    #region 命名空间

    using System.ComponentModel;
    #endregion
    /// <summary>
    /// TikTok库存信息
    /// </summary>
    public class TikTokStockInfo : NotifyPropertyBase, IDataErrorInfo
    {
        private string _warehouseId;
        /// <summary>
        /// The default of 999 lies inside the allowed range, so a fresh entry validates;
        /// TikTokProductSku's default stock list is one such entry.
        /// </summary>
        private int _availableStock = 999;

        /// <summary>
        /// 仓库ID
        /// </summary>
        public string WarehouseId
        {
            get { return _warehouseId; }
            set
            {
                if (_warehouseId != value)
                {
                    _warehouseId = value;
                    this.OnPropertyChanged(nameof(WarehouseId));
                }
            }
        }

        /// <summary>
        /// 库存限制为 0-99999
        /// </summary>
        public int AvailableStock
        {
            get { return _availableStock; }
            set
            {
                if (_availableStock != value)
                {
                    _availableStock = value;
                    this.OnPropertyChanged(nameof(AvailableStock));
                }
            }
        }
        public string Error => this.GetError();

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "AvailableStock":
                        // The range is inclusive: 0 and 99999 pass, while -1 and 100000 return the
                        // message.
                        if (AvailableStock < 0 || AvailableStock > 99999)
                            return "库存为必填项，区间限定为：0-99999";
                        break;
                }
                return string.Empty;
            }
        }
    }
}
