/*
 * Keeps one cached set of product templates per online shop, stored as XML files in a
 * ProductConfig folder under the shop's database path. CreateInstance hands out the shared object
 * for a shop id, and construction loads every GUID-named file into BasisItems. SaveData and
 * DeleteInfo change the file first and then update BasisItems in place, raising ProductTemplate so
 * views re-read the sorted name list derived from BasisItems.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Lazada.BLL
{
    public class BasicTemplateBLL : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// One instance per ShopId; the lock in CreateInstance covers both the lookup and the
        /// insert, so concurrent callers for one shop share a single object.
        /// </summary>
        private static readonly Dictionary<long, BasicTemplateBLL> keys
            = new Dictionary<long, BasicTemplateBLL>();

        public static BasicTemplateBLL CreateInstance(OnlineShop currentShop)
        {
            lock (keys)
            {
                BasicTemplateBLL o;
                if (!keys.TryGetValue(currentShop.ShopId, out o))
                {
                    o = new BasicTemplateBLL(currentShop);
                    keys[currentShop.ShopId] = o;
                }
                return o;
            }
        }

        private readonly string fileSavePath;

        private BasicTemplateBLL(OnlineShop currentShop)
        {
            var shopPath = currentShop.GetShopDBPath();
            fileSavePath = Path.Combine(shopPath, "ProductConfig");
            if (!Directory.Exists(fileSavePath))
            {
                Directory.CreateDirectory(fileSavePath);
            }
            GetBasisItems();
        }

        private ObservableCollection<ProductTemplate> _basisItems;
        public ObservableCollection<ProductTemplate> BasisItems
        {
            get { return _basisItems; }
            set
            {
                if (!ReferenceEquals(_basisItems, value))
                {
                    _basisItems = value;
                    OnPropertyChanged("BasisItems");
                }
            }
        }

        private List<string> _productTemplate;
        /// <summary>
        /// The getter rebuilds the list on every read from the FileName of each item in BasisItems,
        /// sorted by the default string comparer, and gives an empty list when BasisItems is null;
        /// raising a change for this name makes bindings fetch a fresh copy.
        /// </summary>
        public List<string> ProductTemplate
        {
            get
            {
                List<string> item = new List<string>();
                if (BasisItems != null)
                {
                    foreach (var basis in BasisItems)
                    {
                        item.Add(basis.FileName);
                    }
                }
                item = item.OrderBy(l => l).ToList();
                return item;
            }
            set
            {
                if (!ReferenceEquals(_productTemplate, value))
                {
                    _productTemplate = value;
                    OnPropertyChanged("ProductTemplate");
                }
            }
        }

        public void GetBasisItems()
        {
            BasisItems = new ObservableCollection<ProductTemplate>(GetFilterDatas());
        }

        /// <summary>
        /// Only top-level *.xml files are read; a name that is not a GUID is skipped and a file
        /// that fails to deserialize is dropped by the empty catch. ID is set from the file name,
        /// so it matches the file whatever the XML holds.
        /// </summary>
        public List<ProductTemplate> GetFilterDatas()
        {
            List<ProductTemplate> productTemplate = new List<ProductTemplate>();
            if (Directory.Exists(fileSavePath))
            {
                var xmlFiles = Directory.GetFiles(fileSavePath, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (string file in xmlFiles)
                {
                    try
                    {
                        Guid id;
                        if (!Guid.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                            continue;
                        var productTemplateInfo = SerializeHelper.Deserialize<ProductTemplate>(file, SerializeType.Xml);
                        productTemplateInfo.ID = id;
                        productTemplate.Add(productTemplateInfo);
                    }
                    catch { }
                }
            }
            return productTemplate;
        }

        public bool DeleteInfo(Guid id)
        {
            try
            {
                // File.Delete does not throw for a missing file, so an ID with no file still
                // removes matching items and returns true; other IO errors return false before
                // BasisItems changes.
                File.Delete(Path.Combine(fileSavePath, id + ".xml"));
                BasisItems.RemoveForThread(s => s.ID == id);
                OnPropertyChanged("ProductTemplate");
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool SaveData(ProductTemplate data)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(data?.Error))
                {
                    // An empty ID marks a new template: only then is FileName checked for an
                    // exact, case-sensitive duplicate, and a new GUID assigned, which also names
                    // the file.
                    if (data.ID == Guid.Empty)
                    {
                        if (BasisItems.Contains(s => s.FileName.Equals(data.FileName)))
                        {
                            UserInterfaceFactory.Message.ShowMessage($"模板名称[{data.FileName}]重复！，请修改");
                            return false;
                        }
                        data.ID = Guid.NewGuid();
                    }
                    var fileName = Path.Combine(fileSavePath, data.ID + ".xml");
                    // The file is written before BasisItems changes, so a serialization error
                    // escapes through the catch and leaves the collection untouched; a known ID
                    // overwrites its file and replaces the item with the same ID.
                    SerializeHelper.Serialize(data, fileName, SerializeType.Xml);
                    BasisItems.InsertOrReplaceForThread(data, (x, y) => x.ID == y.ID);
                    OnPropertyChanged("ProductTemplate");
                    return true;
                }
                else
                    UserInterfaceFactory.Message.ShowMessage(data?.Error);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return false;
        }
    }

}
