/*
 * Keeps one in-memory list of product configuration records per shop and mirrors it against XML
 * files in a "ProductConfig" folder under the shop's data path. CreateInstance hands out one
 * cached instance per ShopId, and the constructor creates the folder and loads every file whose
 * name parses as a Guid. SaveData and DeleteInfo change a file first and then update BasisItems.
 * They then raise a change notice for ProductTemplate, so bound views re-read the sorted file-name
 * list that is computed from BasisItems.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 商品基础模板
    /// </summary>
    public class BasicTemplateBLL : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// 当前店铺信息
        /// </summary>
        public OnlineShop OnlineShop { get; private set; }

        /// <summary>
        /// 文件保存的路径
        /// </summary>
        private readonly string fileSavePath;

        /// <summary>
        /// PropertyChangedEventHandler
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 商品基础信息
        /// </summary>
        private ObservableCollection<BasisProductConfigInfo> _basisItems;
        /// <summary>
        /// 商品基础信息
        /// </summary>
        public ObservableCollection<BasisProductConfigInfo> BasisItems
        {
            get { return _basisItems; }
            set
            {
                // Notifies only when a different collection reference is assigned, so assigning
                // the same instance again raises nothing.
                if (_basisItems != value)
                {
                    _basisItems = value;
                    OnPropertyChanged("BasisItems");
                }
            }
        }


        /// <summary>
        /// 产品模板
        /// </summary>
        private List<string> _productTemplate;
        /// <summary>
        /// 产品模板
        /// </summary>
        public List<string> ProductTemplate
        {
            get
            {
                // Rebuilt from BasisItems on every read, so it always matches the current items;
                // for example, items whose FileName values are "b" and "a" yield ["a", "b"].
                var list = new List<string>();
                if (BasisItems != null)
                {
                    foreach (var item in BasisItems)
                        list.Add(item.FileName);
                }
                list = list.OrderBy(l => l).ToList();
                return list;
            }
            set
            {
                if (_productTemplate != value)
                {
                    _productTemplate = value;
                    OnPropertyChanged("ProductTemplate");
                }
            }
        }

        #endregion Properties

        #region CreateInstance

        /// <summary>
        /// Process-wide cache keyed by ShopId, so each shop gets exactly one instance sharing one
        /// collection.
        /// </summary>
        private static readonly Dictionary<long, BasicTemplateBLL> keys = new Dictionary<long, BasicTemplateBLL>();

        public static BasicTemplateBLL CreateInstance(OnlineShop currentShop)
        {
            // Locking makes the lookup and insert one atomic step, so two threads asking for the
            // same shop get the same instance.
            lock (keys)
            {
                BasicTemplateBLL result;
                // A later call with a different OnlineShop object but the same ShopId returns the
                // first instance, which keeps the earlier OnlineShop.
                if (!keys.TryGetValue(currentShop.ShopId, out result))
                {
                    result = new BasicTemplateBLL(currentShop);
                    keys[currentShop.ShopId] = result;
                }
                return result;
            }
        }

        private BasicTemplateBLL(OnlineShop currentShop)
        {
            var shopFolder = currentShop.GetShopDBPath();
            this.OnlineShop = currentShop;
            // fileSavePath must be set before GetBasisItems runs, because GetFilterDatas reads it.
            this.fileSavePath = Path.Combine(shopFolder, "ProductConfig");
            if (!Directory.Exists(this.fileSavePath))
            {
                Directory.CreateDirectory(this.fileSavePath);
            }
            this.GetBasisItems();
        }
        #endregion CreateInstance

        #region PropertyChange

        public event PropertyChangedEventHandler PropertyChanged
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

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion PropertyChange

        #region 模板赋值

        /// <summary>
        /// 获取基础数据
        /// </summary>
        public void GetBasisItems()
        {
            // Replaces the whole collection and raises BasisItems, so code holding the old
            // collection reference will not see later inserts or removals.
            BasisItems = new ObservableCollection<BasisProductConfigInfo>(GetFilterDatas());
        }


        /// <summary>
        /// 获取筛选数据
        /// </summary>
        public List<BasisProductConfigInfo> GetFilterDatas()
        {
            var list = new List<BasisProductConfigInfo>();
            if (Directory.Exists(fileSavePath))
            {
                // Only .xml files directly in the folder are read; subfolders are ignored.
                var files = Directory.GetFiles(fileSavePath, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (var strFile in files)
                {
                    try
                    {
                        Guid id;
                        // Files whose name is not a Guid, such as "notes.xml", are skipped.
                        if (Guid.TryParse(Path.GetFileNameWithoutExtension(strFile), out id))
                        {
                            BasisProductConfigInfo model = SerializeHelper.Deserialize<BasisProductConfigInfo>(strFile, SerializeType.XML);
                            // The ID always comes from the file name and overrides any serialized
                            // value, so the file name is the record's identity.
                            model.ID = id;
                            list.Add(model);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 删除商品基础信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteInfo(Guid id)
        {
            try
            {
                // File.Delete does not throw when the file is already gone, so deleting a missing
                // record still removes it from the list and returns true.
                File.Delete(Path.Combine(fileSavePath, $"{id.ToString()}.xml"));
                BasisItems.RemoveForThread(s => s.ID == id);
                OnPropertyChanged("ProductTemplate");
                return true;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// 保存信息
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SaveData(BasisProductConfigInfo data)
        {
            try
            {
                // A record is saved only when its Error text is empty or whitespace; otherwise
                // that text is shown and the method returns false.
                if (string.IsNullOrWhiteSpace(data?.Error))
                {
                    // A new record gets a fresh Guid, which becomes its file name, so later saves
                    // of the same record overwrite that same file.
                    if (data.ID == Guid.Empty)
                    {
                        data.ID = Guid.NewGuid();
                    }
                    var path = Path.Combine(fileSavePath, $"{data.ID.ToString()}.xml");
                    SerializeHelper.Serialize(data, path, SerializeType.XML);
                    // Existing entries are matched by ID, so a record that was saved again is
                    // recognised rather than treated as a new one.
                    BasisItems.InsertOrReplaceForThread(data, (x, y) => x.ID == y.ID);
                   
                    OnPropertyChanged("ProductTemplate");
                    return true;
                }
                else
                {
                    UserInterfaceFactory.Message.ShowMessage(data?.Error);
                }
            }
            catch (Exception exx)
            {
                throw exx;
            }
            return false;
        }


        #endregion 模板赋值
    }
}
