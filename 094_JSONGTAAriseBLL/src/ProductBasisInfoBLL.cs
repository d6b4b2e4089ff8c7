/*
 * Keeps one shared collection of ProductTemplateData items. Each item is stored as an XML file
 * named by its GUID in Capture/ProductConfig under the Arise platform path. The constructor
 * creates that folder and loads every readable file. SaveData and DeleteFilterFile change one
 * file, then reload the whole folder into a new collection. Replacing BasisItems raises
 * PropertyChanged so listeners receive the reloaded list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JSON.GTA.BLL;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System.IO;
using JSON.GTA.ControlLibrary;
using System.ComponentModel;

namespace JSON.GTA.Arise.BLL
{
    public class ProductBasisInfoBLL : INotifyPropertyChanged
    {
        #region 字段属性定义
        /// <summary>
        /// 字段更改事件
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 配置文件保存地址
        /// </summary>
        readonly string fileSavePath;
        /// <summary>
        /// 样本数据属性字段
        /// </summary>
        private ObservableCollection<ProductTemplateData> _basisItems;
        /// <summary>
        /// 属性更改事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are held in a private field marked NonSerialized, so subscribers are not
            // carried into a serialized copy of this object.
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// Created by the static initializer, so the folder is made and all files are read the
        /// first time the type is used.
        /// </summary>
        private static ProductBasisInfoBLL _instances = new ProductBasisInfoBLL();
        //私有构造函数
        private ProductBasisInfoBLL()
        {
            var defultPath = OnlineShop.GetPlatformPath(ShopType.Arise);
            var globalSavePath = Path.Combine(defultPath, "Capture");
            //获得配置文件的保存路径
            fileSavePath = Path.Combine(globalSavePath, "ProductConfig");
            //如果目录不存在则创建
            if (!Directory.Exists(fileSavePath)) Directory.CreateDirectory(fileSavePath);

            // Set through the property, but no handler can be attached yet during construction.
            BasisItems = new ObservableCollection<ProductTemplateData>(GetFilterDatas());
        }
        #region 对外属性实现
        public ObservableCollection<ProductTemplateData> BasisItems
        {
            get { return _basisItems; }
            set
            {
                // This is a reference comparison. SaveData and DeleteFilterFile always assign a
                // new collection, so the event fires on every save and delete.
                if (_basisItems != value)
                {
                    _basisItems = value;
                    this.OnPropertyChanged("BasisItems");
                }
            }
        }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        List<ProductTemplateData> GetFilterDatas()
        {
            List<ProductTemplateData> list = new List<ProductTemplateData>();
            if (Directory.Exists(fileSavePath))
            {//路径存在则进行加载数据
                // Only .xml files directly in the folder are read; subfolders are not searched.
                var serduxsaved = Directory.GetFiles(fileSavePath, "*.xml", SearchOption.TopDirectoryOnly);
                //遍历数据
                foreach (var item in serduxsaved)
                {
                    try
                    {
                        Guid guid;
                        // Files whose name is not a GUID, such as notes.xml, are skipped. The id
                        // taken from the file name overrides any ID stored in the XML.
                        if (!Guid.TryParse(Path.GetFileNameWithoutExtension(item), out guid)) continue;
                        // A file that fails to deserialize is skipped by the empty catch and left
                        // out of the list.
                        var config = Utilities.SerializeHelper.Deserialize<ProductTemplateData>(item, Utilities.SerializeType.Xml);
                        config.ID = guid;
                        list.Add(config);
                    }
                    catch
                    {

                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 保存过滤数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool SaveData(ProductTemplateData data)
        {
            try
            {
                //GUID为空表示新加的
                if (data.ID == Guid.Empty) data.ID = Guid.NewGuid();
                // Saving an existing ID overwrites its file; a new item first gets a fresh GUID,
                // which is written back onto data.
                var xmlSavefilePath = Path.Combine(fileSavePath, data.ID.ToString() + ".xml");
                Utilities.SerializeHelper.Serialize(data, xmlSavefilePath, Utilities.SerializeType.Xml);
                // The in-place update is followed by a full reload from disk. The final collection
                // therefore holds freshly deserialized objects, not the data instance passed in.
                ThreadCollectionExt.InsertOrReplaceForThread(BasisItems, data, (arg1, arg2) => { return arg1.ID == arg2.ID; });
                BasisItems = new ObservableCollection<ProductTemplateData>(GetFilterDatas());
                return true;
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller, so the method either returns true or throws.
                throw ex;
            }
        }

        /// <summary>
        /// 删除过滤器
        /// </summary>
        /// <param name="id"></param>
        public void DeleteFilterFile(Guid id)
        {
            try
            {
                // File.Delete does not throw for a missing file in an existing folder, so an
                // unknown id still reports success.
                File.Delete(Path.Combine(fileSavePath, id.ToString() + ".xml"));
                //更新到集合中
                ThreadCollectionExt.RemoveForThread(BasisItems, f => { return f.ID == id; });
                BasisItems = new ObservableCollection<ProductTemplateData>(GetFilterDatas());
                MessageBoxHelper.ShowMessage("删除成功");
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
        }
        #endregion

        #region 实例方法
        /// <summary>
        /// 获取单例实例
        /// </summary>
        /// <returns></returns>
        public static ProductBasisInfoBLL CreateInstances()
        {
            // _instances is already set by its initializer, so this returns that shared object;
            // the lock is taken on that same instance.
            lock (_instances)
            {
                if (_instances == null)
                {
                    _instances = new ProductBasisInfoBLL();
                }
                return _instances;
            }
        }
        #endregion
    }
}
