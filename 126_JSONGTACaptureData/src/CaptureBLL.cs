using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CollectSdk;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using GTA.Collect.Model.Paging;
using GTA.Collect.Model.SizeTempalte;
using GTA.Collect.SDK;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// Capturing through the collect server's client: a link is sent to the server, which captures the product
    /// into the account's collect box; the box's products are read back as CaptureProduct and handed to the
    /// platform part through its import delegate. The server is the appSettings key collectUri, else apiUri.
    /// </summary>
    public class CaptureBLL
    {
        private readonly OnlineShop _shop;
        private CollectClient _client;

        private CaptureBLL(OnlineShop shop)
        {
            _shop = shop;
        }

        public static CaptureBLL CreateInstance(OnlineShop shop)
        {
            return new CaptureBLL(shop);
        }

        public static string ServerUrl
        {
            get { return (ConfigurationManager.AppSettings["collectUri"] ?? Utilities.WebUtility.GetApiUri() ?? string.Empty).TrimEnd('/'); }
        }

        private CollectClient Client
        {
            get
            {
                if (_client == null)
                {
                    var url = ServerUrl;
                    var token = new TokenClient(url).GetToken(AppContext.AccountName, AppContext.AccountPassword);
                    _client = new CollectClient(url, token, AppContext.AccountName);
                }
                return _client;
            }
        }

        /// <summary>
        /// Captures one product by its link: the collect SDK names the link's platform (an unknown one is
        /// refused), the server captures it, and the product is read back from the collect box.
        /// </summary>
        public CaptureProduct Capture(string url)
        {
            url = url.Trim();
            var platForm = (PlatFormType)(int)CollectManager.GetPlatForm(url);
            if (!Client.Save(new CollectionInfo { PlatFormType = platForm, Url = url, ProductId = CollectManager.GetProductId(url) }))
                throw new Exception("采集失败：" + url);
            var item = Client.GetList(new QueryInfo { SearchValue = url, PlatFormType = platForm, PageIndex = 1, PageSize = 1 })?.Data?.FirstOrDefault();
            if (item == null)
                throw new Exception("采集箱中没有该产品：" + url);
            return GetProduct(item.Id);
        }

        /// <summary>
        /// Captures each link and hands all the captured products to the platform part at once.
        /// </summary>
        public bool? CaptureAndImport(IEnumerable<string> urls, bool isDirectly, ImportProduct importProduct, CallBackDetailTemplates detailTemplates)
        {
            var products = urls.Where(u => !string.IsNullOrWhiteSpace(u)).Select(Capture).ToArray();
            return Import(products, isDirectly, importProduct, detailTemplates);
        }

        public bool? Import(CaptureProduct[] products, bool isDirectly, ImportProduct importProduct, CallBackDetailTemplates detailTemplates)
        {
            if (products.Length == 0)
                return false;
            return importProduct(products, isDirectly, _shop, detailTemplates);
        }

        /// <summary>
        /// A product of the collect box, with its box id as ProductLocalId.
        /// </summary>
        public CaptureProduct GetProduct(int id)
        {
            var info = Client.GetById(id);
            if (info == null)
                throw new Exception("采集箱中没有该产品：" + id);
            var product = (string.IsNullOrWhiteSpace(info.DetailJson) ? null : JsonConvert.DeserializeObject<CaptureProduct>(info.DetailJson)) ?? new CaptureProduct();
            product.ProductLocalId = info.Id;
            product.CaptureType = ImportType.DataCapture;
            product.CaptureUrlType = info.Source;
            product.CaptureUrl = product.CaptureUrl ?? info.ProductUrl;
            product.Subject = product.Subject ?? info.ProductTitle;
            product.CategoryName = product.CategoryName ?? info.CategoryName;
            return product;
        }

        public PageList<ProductListInfo> GetList(QueryInfo query)
        {
            return Client.GetList(query);
        }

        public AlibabaMember[] GetAlibabaMembers()
        {
            return Client.GetAlibabaMembers();
        }

        public string GetAuthorizationUrl()
        {
            return Client.GetAuthorizationUrl(AppContext.AccountName);
        }

        public bool DeleteAliMember(long aliId)
        {
            return Client.DeleteAliMember(aliId);
        }

        /// <summary>
        /// The account's size templates on the collect server.
        /// </summary>
        public List<SizeTemplateListModel> GetSizeTemplates()
        {
            return SizeClient().GetList();
        }

        public bool DeleteSizeTemplate(int templateId)
        {
            return SizeClient().Delete(templateId);
        }

        private SizeTemplateClient SizeClient()
        {
            var url = ServerUrl;
            return new SizeTemplateClient(url, new TokenClient(url).GetToken(AppContext.AccountName, AppContext.AccountPassword), AppContext.AccountName);
        }

        public TaoBaoGlobalMember[] GetTaobaoGlobalMembers()
        {
            return Client.GetTaobaoGlobalMembers();
        }

        public string GetTaobaoGlobalAuthorizationUrl()
        {
            return Client.GetTaobaoGlobalAuthorizationUrl();
        }

        public bool DeleteTaobaoGlobalMember(string sellerId)
        {
            return Client.DeleteTaobaoGlobalMember(sellerId);
        }

        /// <summary>
        /// Captures a 1688 offer into the collect box through the account's authorised 1688 member.
        /// </summary>
        public bool CaptureAlibaba(string url)
        {
            return Client.SaveAlibaba(new CollectionInfo { PlatFormType = PlatFormType.CNAlibaba, Url = url.Trim(), ProductId = CollectManager.GetProductId(url.Trim()) });
        }

        /// <summary>
        /// Marks the collect box's products as imported into this shop.
        /// </summary>
        public void UploadImportRecord(int[] productLocalIds)
        {
            foreach (var id in productLocalIds)
                Client.SetImport((int)_shop.ShopId, id);
        }

        /// <summary>
        /// The SKU dimension of the given captured properties: their names joined by commas, and each combination
        /// of their values (a property's values are comma separated), joined the same way.
        /// </summary>
        public static KeyValuePair<string, List<string>> ProductPropertyConvert(params ProductProperty[] properties)
        {
            var values = properties.Select(p => (p.PropertyValueName ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList()).ToList();
            return new KeyValuePair<string, List<string>>(string.Join(",", properties.Select(p => p.PropertyName)),
                AllCombinationsOf(values).Select(c => string.Join(",", c)).ToList());
        }

        /// <summary>
        /// The indexes 0 .. count-1.
        /// </summary>
        public static List<int> Conversion(int count)
        {
            return Enumerable.Range(0, count).ToList();
        }

        /// <summary>
        /// The Cartesian product: every list taking one item of each given list, in their order.
        /// </summary>
        public static List<List<T>> AllCombinationsOf<T>(IEnumerable<IEnumerable<T>> sets)
        {
            var result = new List<List<T>> { new List<T>() };
            foreach (var set in sets)
                result = result.SelectMany(c => set.Select(item => new List<T>(c) { item })).ToList();
            return result;
        }
    }
}
