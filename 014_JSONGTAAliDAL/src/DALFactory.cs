/*
 * A single shared factory that hands out the data-access objects for the Ali layer. Most create
 * methods build a fresh object and give it the shop or connection string it needs.
 * CreateMSOrderDAL and CreateArchiveDAL instead return the object from each class's Current
 * member. The buyer group DAL is a property that reads AppContext.CurrentShop every time it is
 * accessed.
 */
using JSON.GTA;
using JSON.GTA.Ali.Entity;
using JSON.GTA.DAL;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    public class DALFactory
    {
        static DALFactory instance;
        /// <summary>
        /// Lazily creates the factory on first access and returns that same object afterwards. The
        /// check and the assignment happen without a lock.
        /// </summary>
        public static DALFactory EnsureInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DALFactory();
                }
                return instance;
            }
        }

        /// <summary>
        /// Each call returns a new object bound to the given shop, so objects made for different
        /// shops do not share a CurrentShop.
        /// </summary>
        public IProductGroupDAL CreateProductGroupDAL(OnlineShop shop)
        {
            var dal = new AliProductGroupDAL();
            dal.CurrentShop = shop;
            return dal;
        }

        public IProductCategoryDAL CreateProductCategoryDAL(OnlineShop shop)
        {
            return new ProductCategoryDAL(shop);
        }
        public IImageDAL CreateImageDAL(OnlineShop shop)
        {
            var dal = new ImageDAL();
            dal.CurrentShop = shop;
            return dal;
        }

        public IFreightTemplateDAL CreateFreightTemplateDAL(OnlineShop shop)
        {
            var dal = new DALFreightTemplate();
            dal.CurrentShop = shop;
            return dal;
        }


        public IProductDAL CreateProductDAL(OnlineShop shop)
        {
            var dal = new ProductDAL();
            dal.CurrentShop = shop;
            return dal;
        }

        public IMSOrderDAL CreateMSOrderDAL()
        {
            return MSOrderDAL.Current;
        }
        public IArchiveDAL CreateArchiveDAL()
        {
            return ArchiveDAL.Current;
        }
        /// <summary>
        /// Unlike the shop-bound creators, this one is configured only by the connection string
        /// passed in.
        /// </summary>
        public ILogisticsDAL CreateLogisticsDAL(string commonConnectionString)
        {
            var dal = new DALLogistics();
            dal.ConnectionString = commonConnectionString;
            return dal;

        }

        public IProductDetailModuleDAL CreateProductDetailModuleDAL(OnlineShop CurrentShop)
        {
            var dal = new DALProductDetailModule();
            dal.CurrentShop = CurrentShop;
            return dal;
        }
        public IPromiseTemplateDAL CreatePromiseTemplateDAL(OnlineShop CurrentShop)
        {
            var dal = new DALPromiseTemplate();
            dal.CurrentShop = CurrentShop;
            return dal;
        }

        /// <summary>
        /// Written as a property rather than a method. Each read builds a DAL through
        /// BuyerGroupDAL.CreateInstance for whichever shop is current at that moment.
        /// </summary>
        public IBuyerGroupDAL CreateBuyerGroupDAL
        {
            get
            {
                return JSON.GTA.Ali.DAL.BuyerGroupDAL.CreateInstance(AppContext.CurrentShop);
            }
        }
        public IMappingDAL CreateMappingDAL()
        {
            return new MappingDAL();
        }
        public IAliForecasRecordDAL CreateForecasRecordDAL()
        {
            return new AliForecasRecordDAL();
        }

        public IOnlineDeliveryDAL CreateOnlineDeliveryDAL()
        {
            return new OnlineDeliveryDAL();
        }

        public IIssueDAL CreateIssueDAL()
        {
            return new IssueDAL();
        }
        public IMessageDAL CreateMessageDAL()
        {
            return new MessageDAL();
        }

        /// <summary>
        /// Returns a new instance each time, but every instance shares the static DBLock inside
        /// AliBuyerLevelDAL.
        /// </summary>
        public IAliBuyerLevelDAL CreateBuyerLevelDAL()
        {
            return new AliBuyerLevelDAL();
        }
    }
}
