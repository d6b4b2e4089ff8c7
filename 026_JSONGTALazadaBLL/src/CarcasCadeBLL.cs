/*
 * Serves Lazada cascade-property data in two forms: a flat array of LazadaCascadeProp records
 * parsed from the binary file LazadaCascade.dat under the platform path, and named cascade
 * templates kept on the remote template service. CategoryLoading downloads that file and calls
 * GetCategoryList, which reads it record by record into CascadePropDatas; FindChildCategoryList
 * then picks the children of one parent index. Templates are fetched by Load at construction and
 * again after each successful Save or Delete. One shared instance is handed out by CreateInstance.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace JSON.GTA.Lazada.BLL
{
    public class CarcasCadeBLL : INotifyPropertyChanged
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

        private TemplateType TemplateType = TemplateType.CascadeProp;

        private ShopType ShopType = ShopType.Lazada;

        private ApiClient.GtaTemplateInfoClient InfoClient;

        private CarcasCadeBLL()
        {
            InfoClient = ApiClient.GetGtaTemplateInfoClient();
            Load();
        }

        private static FileStream OpenFile(string fileName)
        {
            return new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        /// <summary>
        /// A string is one length byte followed by that many UTF-8 bytes, so it holds at most 255
        /// bytes; a length of zero, or -1 at end of stream, returns null with nothing more
        /// consumed.
        /// </summary>
        private static string GetString(FileStream stream)
        {
            if (stream.CanRead)
            {
                int position = stream.ReadByte();
                if (position > 0)
                {
                    byte[] buffer = new byte[position];
                    stream.Read(buffer, 0, buffer.Length);
                    return Encoding.UTF8.GetString(buffer);
                }
                return null;
            }
            return null;
        }


        /// <summary>
        /// Numbers and the flag use BitConverter, so they follow the machine's byte order; each
        /// reader consumes exactly its width.
        /// </summary>
        private static long GetInt64(FileStream stream)
        {
            byte[] buffer = new byte[8];
            stream.Read(buffer, 0, buffer.Length);
            return BitConverter.ToInt64(buffer, 0);
        }
        private static int GetInt32(FileStream stream)
        {
            byte[] buffer = new byte[4];
            stream.Read(buffer, 0, buffer.Length);
            return BitConverter.ToInt32(buffer, 0);
        }
        private static bool GetBoolean(FileStream stream)
        {
            byte[] buffer = new byte[1];
            stream.Read(buffer, 0, buffer.Length);
            return BitConverter.ToBoolean(buffer, 0);
        }

        /// <summary>
        /// A record is index (4 bytes), parent id (4), prop id (8), prop value id (8), leaf flag
        /// (1), then prop name and value name as length-prefixed strings; names "A" and "BC" give
        /// 4+4+8+8+1+2+3 = 30 bytes. Fields must be read in this order until the position reaches
        /// the file length.
        /// </summary>
        private void GetCategoryList(OnlineShop currentShop)
        {
            string fileName = Path.Combine(currentShop.PlatformPath, "LazadaCascade.dat");
            if (!File.Exists(fileName))
            {
                throw new Exception("车型库文件不存在");
            }
            // Parsing happens only when the current CascadePropDatas fails the
            // IsEmptyAndGreaterThanZero check, so an already filled array is kept even after a new
            // download.
            if (!CascadePropDatas.IsEmptyAndGreaterThanZero())
            {
                var list = new List<LazadaCascadeProp>();
                using (var stream = OpenFile(fileName))
                {
                    while (stream.Position < stream.Length)
                    {
                        LazadaCascadeProp info = new LazadaCascadeProp();
                        int index = GetInt32(stream);//index
                        int parentId = GetInt32(stream);//parentId
                        long propId = GetInt64(stream);
                        long propValueId = GetInt64(stream);
                        bool leaf = GetBoolean(stream);
                        string propName = GetString(stream);
                        string propValueName = GetString(stream);


                        info.Index = index;
                        info.ParentId = parentId;
                        info.PropId = propId;
                        info.PropValueId = propValueId;
                        info.Leaf = leaf;
                        info.PropName = propName;
                        info.PropValueName = propValueName;


                        list.Add(info);
                    }
                }
                // The array is replaced only when the parsed list passes the same check.
                if (list.IsEmptyAndGreaterThanZero())
                {
                    CascadePropDatas = list.ToArray();
                }
            }
        }
        /// <summary>
        /// LINQ sorting is stable, so ordering by IsAll descending after PropValueName puts items
        /// where IsAll is true first, each group still in name order. The JSON round trip returns
        /// newly deserialized objects rather than the cached ones.
        /// </summary>
        public LazadaCascadeProp[] FindChildCategoryList(int index)
        {
            return CascadePropDatas.Where(o => o.ParentId == index && o.ParentId == index).OrderBy(o => o.PropValueName).OrderByDescending(o => o.IsAll()).ToList().ToArray().ToJsonData().ToJsonData<LazadaCascadeProp[]>();
        }

        private LazadaCascadeProp[] _cascadePropDatas;
        public LazadaCascadeProp[] CascadePropDatas
        {
            get { return _cascadePropDatas; }
            set
            {
                if (_cascadePropDatas != value)
                {
                    _cascadePropDatas = value;
                    OnPropertyChanged("CascadePropDatas");
                }
            }
        }

        /// <summary>
        /// Overwrites LazadaCascade.dat with the file at the API base address plus
        /// Data/LazadaCascade.bin; a failed download throws and parsing is skipped.
        /// </summary>
        public void CategoryLoading(OnlineShop currentShop)
        {
            string fileName = Path.Combine(currentShop.PlatformPath, "LazadaCascade.dat");
            using (var r = new WebClient())
            {
                r.DownloadFile($"{JSON.GTA.Utilities.WebUtility.GetApiUri()}Data/LazadaCascade.bin", fileName);
            }
            GetCategoryList(currentShop);
        }

        private static CarcasCadeBLL _instances;
        /// <summary>
        /// Created on first call; the constructor calls Load, so that first call waits on the
        /// template service.
        /// </summary>
        public static CarcasCadeBLL CreateInstance()
        {
            if (_instances == null)
            {
                _instances = new CarcasCadeBLL();
            }
            return _instances;
        }

        private ObservableCollection<CarcasCadeTemplate> _carcasCadeTemplateDatas;
        public ObservableCollection<CarcasCadeTemplate> CarcasCadeTemplateDatas
        {
            get { return _carcasCadeTemplateDatas; }
            set
            {
                if (!ReferenceEquals(_carcasCadeTemplateDatas, value))
                {
                    _carcasCadeTemplateDatas = value;
                    OnPropertyChanged("CarcasCadeTemplateDatas");
                }
            }
        }
        /// <summary>
        /// Each record's TemContext JSON text becomes a CarcasCadeTemplateData; when nothing passes
        /// the check, the collection is replaced with an empty one.
        /// </summary>
        public void Load()
        {
            var temContextDatas = InfoClient.GetInfos(TemplateType, ShopType);

            List<CarcasCadeTemplate> temContext = new List<CarcasCadeTemplate>();

            if (temContextDatas.IsEmptyAndGreaterThanZero())
            {
                foreach (var tc in temContextDatas)
                {
                    temContext.Add(new CarcasCadeTemplate
                    {
                        Id = tc.Id,
                        TemplateName = tc.Name,
                        TemContext = tc.TemContext.ToJsonData<CarcasCadeTemplateData>()
                    });
                }
            }
            CarcasCadeTemplateDatas = new ObservableCollection<CarcasCadeTemplate>(temContext);
        }

        public bool Delete(CarcasCadeTemplate carcasCade)
        {
            var result = InfoClient.Delete(carcasCade.Id);
            if (result)
            {
                Load();
            }
            return result;
        }

        /// <summary>
        /// The service is asked whether the name exists for this template type given the current
        /// Id; true throws before any write. An Id above zero updates that record, otherwise a new
        /// one is created under the current account, and success reloads the whole list.
        /// </summary>
        public bool Save(CarcasCadeTemplate carcasCade)
        {
            bool result = false;
            if (InfoClient.ExistNameId(carcasCade.TemplateName, TemplateType, carcasCade.Id))
            {
                throw new Exception("模板名:" + carcasCade.TemplateName + " 重复");
            }
            if (carcasCade.Id > 0)
            {
                result = InfoClient.Update(new GtaTemplateInfo
                {
                    Id = carcasCade.Id,
                    MemberId = AppContext.AccountId,
                    ShopType = ShopType,
                    TemType = TemplateType,
                    Name = carcasCade.TemplateName,
                    TemContext = carcasCade.TemContext.ToJsonData()
                });
            }
            else
            {
                result = InfoClient.Save(new GtaTemplateInfo
                {
                    MemberId = AppContext.AccountId,
                    ShopType = ShopType,
                    TemType = TemplateType,
                    Name = carcasCade.TemplateName,
                    TemContext = carcasCade.TemContext.ToJsonData()
                });
            }
            if (result)
            {
                Load();
            }
            return result;
        }
    }

    public class CarcasCadeTemplate
    {
        public int Id { get; set; }
        public string TemplateName { get; set; }
        public CarcasCadeTemplateData TemContext { get; set; }

        public override string ToString()
        {
            return TemplateName;
        }
    }

    public class CarcasCadeTemplateData
    {
        public long CarcasCadeId { get; set; }

        public LazadaCascadeProp[] CarcasCadeDatas { get; set; }
    }
}
