/*
 * Keeps the list of TikTok product basis templates shown to the user, loaded from the template
 * service where each record holds one ProductTemplateData as JSON. InitDatas and each successful
 * save or delete rebuild BasisItems from a fresh fetch, replacing the collection rather than
 * editing it, so bound views learn of it through the property change. Saving chooses update or
 * insert by the model's Id, which the loader copies from the stored record.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.TikTok.BLL
{
    public class ProductBasisInfoBLL : NotifyPropertyBase
    {
        private ObservableCollection<ProductTemplateData> _basisItems;
        /// <summary>
        /// Created once when the type is first used; CreateInstances hands back this same object.
        /// </summary>
        private static ProductBasisInfoBLL _instances = new ProductBasisInfoBLL();
        public static ProductBasisInfoBLL CreateInstances()
        {
            lock (_instances)
            {
                if (_instances == null)
                {
                    _instances = new ProductBasisInfoBLL();
                }
                return _instances;
            }
        }
        public void InitDatas()
        {           
            BasisItems = new ObservableCollection<ProductTemplateData>(GetFilterDatas());
        }
        List<ProductTemplateData> GetFilterDatas()
        {
            List<ProductTemplateData> result = new List<ProductTemplateData>();
            // Only records of the TikTok product basis type are requested.
            var res = ApiClient.GetGtaTemplateInfoClient().GetInfos(TemplateType.TikTokProductBasis);
            if (res.IsEmptyAndGreaterThanZero())
            {
                foreach (var t in res)
                {
                    try
                    {
                        // An entry whose text fails to deserialize, or comes back null, is skipped
                        // by the empty catch, so one bad record does not stop the rest loading.
                        var data = JsonConvert.DeserializeObject<ProductTemplateData>(t.TemContext);//提取Model
                        // The Id is not taken from the JSON; copying the record Id here lets
                        // SaveData update this record instead of inserting a copy.
                        data.Id = t.Id;
                        result.Add(data);
                    }
                    catch
                    { }
                }
            }
            return result;
        }
        public ObservableCollection<ProductTemplateData> BasisItems
        {
            get { return _basisItems; }
            set
            {
                // Each reload builds a new collection, so this check passes and listeners are
                // notified.
                if (_basisItems != value)
                {
                    _basisItems = value;
                    OnPropertyChanged("BasisItems");
                }
            }
        }


        public bool SaveData(ProductTemplateData data)
        {
            try
            {

                var str = JsonConvert.SerializeObject(data);
                // A model loaded from the service carries its record Id, e.g. 12, and is updated;
                // a new one with Id 0 is inserted.
                if (data.Id > 0)
                {
                    ApiClient.GetGtaTemplateInfoClient().Update(new GtaTemplateInfo()
                    {
                        Id = data.Id,
                        Name = data.TemplateName,
                        ShopType = ShopType.TikTok,
                        TemContext = str,
                        TemType = TemplateType.TikTokProductBasis
                    });
                }
                else
                {
                    ApiClient.GetGtaTemplateInfoClient().Save(new GtaTemplateInfo()
                    {
    
                        Name = data.TemplateName,
                        ShopType = ShopType.TikTok,
                        TemContext = str,
                        TemType = TemplateType.TikTokProductBasis
                    });
                }
                // Reloading gives an inserted record its Id from the service.
                BasisItems = new ObservableCollection<ProductTemplateData>(GetFilterDatas());

                return true;
            }
            catch(Exception ex)
            {
                // Errors reach the caller, unlike in DeleteFilterFile.
                throw ex;
            }
        }
        public void DeleteFilterFile(int id)
        {
            try
            {
                // The list is reloaded and success shown only when the service reports the delete
                // as done; exceptions are shown as a message, not thrown.
                if (ApiClient.GetGtaTemplateInfoClient().Delete(id))
                {
                    BasisItems = new ObservableCollection<ProductTemplateData>(GetFilterDatas());
                    UserInterfaceFactory.Message.ShowMessage("删除成功");
                }
            }
            catch (Exception ex)
            {
                UserInterfaceFactory.Message.ShowMessage(ex.Message);
            }
        }
    }
}
