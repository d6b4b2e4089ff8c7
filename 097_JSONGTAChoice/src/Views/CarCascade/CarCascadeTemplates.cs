using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice
{
    /// <summary>The article language a car-model search by OE number is made in.</summary>
    public enum CarmodelLang
    {
        en
    }

    /// <summary>The kind of vehicle an article is linked to: v, a car.</summary>
    public enum CarmodelLinkingTargetType
    {
        v
    }

    /// <summary>How an OE number is matched; its number is what the search sends.</summary>
    public enum CarmodelSearchType : long
    {
        Contains
    }

    /// <summary>
    /// One node of the country / make / model / year tree of a car cascade: a year node holds its
    /// car models (DataSourceLists) and shows those a search leaves (DisplayDataSourceLists).
    /// </summary>
    public class NewNavigation : NotifyPropertyBase
    {
        private int _selectedQty;
        private CarmodelFindbytecidsDataSourceList[] _displayDataSourceLists = new CarmodelFindbytecidsDataSourceList[0];

        public string Title { get; set; }

        public string Name
        {
            get { return Title; }
        }

        public NewNavigation Parent { get; set; }

        public int Count { get; set; }

        public int SelectedQty
        {
            get { return _selectedQty; }
            set { _selectedQty = value; OnPropertyChanged("SelectedQty"); }
        }

        public CarmodelFindbytecidsDataSourceList[] DataSourceLists { get; set; }

        public CarmodelFindbytecidsDataSourceList[] DisplayDataSourceLists
        {
            get { return _displayDataSourceLists; }
            private set { _displayDataSourceLists = value; OnPropertyChanged("DisplayDataSourceLists"); }
        }

        /// <summary>
        /// Keeps the car models whose trim or engine holds any of the words (all of them without
        /// words); with alwaysShowSelected the selected ones stay too.
        /// </summary>
        public void Search(string[] words, bool alwaysShowSelected)
        {
            var all = DataSourceLists ?? new CarmodelFindbytecidsDataSourceList[0];
            if (words == null || words.Length == 0)
            {
                DisplayDataSourceLists = all;
                return;
            }
            DisplayDataSourceLists = all.Where(d => (alwaysShowSelected && d.IsSelected)
                || words.Any(w => Contains(d.Trim, w) || Contains(d.Engine, w))).ToArray();
        }

        private static bool Contains(string text, string word)
        {
            return text != null && text.ToLower().Contains(word.ToLower());
        }
    }

    /// <summary>
    /// A saved car cascade: its title and car models (Content, the array or its JSON text).
    /// </summary>
    public class CarCascadeTemp
    {
        public CarCascadeTemp(string title, CarmodelFindbytecidsDataSourceList[] datas)
        {
            Title = title;
            Content = datas;
            IsNew = true;
        }

        public long ID { get; set; }

        public string Title { get; set; }

        public object Content { get; set; }

        /// <summary>Made from car models found by tec ids, the form this plug-in saves.</summary>
        public bool IsNew { get; set; }

        public bool IsMotorbike { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }

    /// <summary>
    /// The account's car cascades, kept on the account server as cascade-property templates of the
    /// Choice shops.
    /// </summary>
    public static class CarCascadeBLL
    {
        private static ObservableCollection<CarCascadeTemp> _templates;

        public static ObservableCollection<CarCascadeTemp> Templates
        {
            get { return _templates ?? (_templates = Load()); }
        }

        private static ObservableCollection<CarCascadeTemp> Load()
        {
            var infos = ApiClient.GetGtaTemplateInfoClient().GetInfos(JSON.GTA.API.Contract.TemplateType.CascadeProp, ShopType.Choice) ?? new List<GtaTemplateInfo>();
            return new ObservableCollection<CarCascadeTemp>(infos.Select(i => new CarCascadeTemp(i.Name, null) { ID = i.Id, Content = i.TemContext }));
        }

        public static bool InsertOrUpdateTemp(CarCascadeTemp temp)
        {
            var info = new GtaTemplateInfo
            {
                Id = (int)temp.ID,
                MemberId = AppContext.AccountId,
                Name = temp.Title,
                ShopType = ShopType.Choice,
                TemType = JSON.GTA.API.Contract.TemplateType.CascadeProp,
                TemContext = temp.Content as string ?? temp.Content.ToJsonData()
            };
            var client = ApiClient.GetGtaTemplateInfoClient();
            bool result = temp.ID > 0 ? client.Update(info) : client.Save(info);
            _templates = null;
            return result;
        }

        public static bool DelTemplate(CarCascadeTemp temp)
        {
            bool result = ApiClient.GetGtaTemplateInfoClient().Delete((int)temp.ID);
            _templates = null;
            return result;
        }
    }
}
