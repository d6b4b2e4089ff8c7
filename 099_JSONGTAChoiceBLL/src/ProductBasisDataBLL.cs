/*
 * Keeps saved product basis templates as one file per template, named by its Guid with an .xml
 * extension, in a ProductConfig folder under the Capture directory of the ALI1688 platform path,
 * and mirrors them in the BasisItems collection for binding. The constructor creates the folder
 * and loads every file. SaveData and DeleteFilterFile change a file, patch the collection in
 * place, then replace it with a fresh load, so listeners see a BasisItems change. CreateInstances
 * hands out one shared object, but the public constructor can still create others that read the
 * same folder.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace JSON.GTA.Choice.BLL
{
    public class ProductBasisDataBLL : NotifyPropertyBase
    {
        string fileSavePath;

        private static ProductBasisDataBLL _instances;

        private ObservableCollection<ProductBasisData> _basisItems;


        public static ProductBasisDataBLL CreateInstances()
        {
            if (_instances == null)
            {
                _instances = new ProductBasisDataBLL();
            }
            return _instances;
        }

        public ProductBasisDataBLL()
        {
            string savePath = Path.Combine(OnlineShop.GetPlatformPath(ShopType.ALI1688), "Capture");
            fileSavePath = Path.Combine(savePath, "ProductConfig");
            if (!Directory.Exists(fileSavePath))
            {
                Directory.CreateDirectory(fileSavePath);
            }
            BasisItems = new ObservableCollection<ProductBasisData>(GetFilterDatas());
        }

        public ObservableCollection<ProductBasisData> BasisItems
        {
            get { return _basisItems; }
            set
            {
                if (_basisItems != value)
                {
                    _basisItems = value;
                    OnPropertyChanged("BasisItems");
                }
            }
        }

        List<ProductBasisData> GetFilterDatas()
        {
            List<ProductBasisData> filterDatas = new List<ProductBasisData>();
            if (Directory.Exists(fileSavePath))
            {
                // Only top-level .xml files are read, and a file whose name is not a Guid is
                // skipped silently, so stray files never show up.
                string[] fileName = Directory.GetFiles(fileSavePath, "*.xml", SearchOption.TopDirectoryOnly);
                foreach (string filepath in fileName)
                {
                    try
                    {
                        Guid id;
                        if (Guid.TryParse(Path.GetFileNameWithoutExtension(filepath), out id))
                        {
                            ProductBasisData basisData = ProductBasisData.GetJson(filepath);
                            // The Guid from the file name overrides any ID stored inside the file,
                            // which keeps ID and file path in step for later saves and deletes.
                            basisData.ID = id;
                            filterDatas.Add(basisData);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that fails to load is reported to the user and left out, and the
                        // remaining files still load.
                        UserInterfaceFactory.Message.ShowMessage(ex.Message);
                    }
                }
            }
            return filterDatas;
        }

        public void DeleteFilterFile(Guid id)
        {
            try
            {
                File.Delete(Path.Combine(fileSavePath, id.ToString() + ".xml"));
                BasisItems.RemoveForThread(f => f.ID == id);
                BasisItems = new ObservableCollection<ProductBasisData>(GetFilterDatas());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool SaveData(ProductBasisData data)
        {
            try
            {
                // A template without an ID gets a new Guid, which also becomes its file name;
                // saving again with that ID overwrites the same file.
                if (data.ID == Guid.Empty)
                {
                    data.ID = Guid.NewGuid();
                }
                string filepath = Path.Combine(fileSavePath, data.ID.ToString() + ".xml");
                if (data.PropertyList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in data.PropertyList)
                    {
                        // Attribute and AttributeValue are cleared on the caller's own objects
                        // before serializing, so they are not written to the file and are gone
                        // from data after the call.
                        item.Attribute = null;
                        item.AttributeValue = null;
                    }
                }
                File.WriteAllText(filepath, data.ToJsonData());
                BasisItems.InsertOrReplaceForThread(data, (arg1, arg2) => { return arg1.ID == arg2.ID; });
                BasisItems = new ObservableCollection<ProductBasisData>(GetFilterDatas());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }
    }
}
