/*
 * Describes one entry of the warehouse product category list: its CommercialGoodsType, the
 * OrderGroup it is shown under, two nesting flags, a live count and a "name(count)" title.
 * CreateCategories builds the fixed list, the constructor derives group and flags from the type,
 * and Filter and Filter1 decide whether a warehouse product or a SKU belongs to the entry. Changes
 * are announced through NotifyPropertyBase, so count and title stay current in a bound view.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BLL
{
    public class WarehouseProductCategoryInfo : NotifyPropertyBase
    {
        private OrderGroup _group;
        private int _count;
        private string _titleCount;

        public WarehouseProductCategoryInfo(CommercialGoodsType name)
        {
            CategoryName = name;
            // Under 产品维护 the top entry 修改库存 has no flag, and the other entries get IsChildState or
            // IsChildState1. Under 手工绑定商品, 手工捆绑关联商品 is the top entry and the other two get
            // IsChildState. A type not listed keeps the default Group and both flags false.
            switch (name)
            {
                case CommercialGoodsType.修改库存:
                    Group = OrderGroup.产品维护;
                    break;
                case CommercialGoodsType.商品SKU列表:
                case CommercialGoodsType.未绑定SKU列表:
                    {
                        IsChildState = true;
                        Group = OrderGroup.产品维护;
                    }
                    break;
                case CommercialGoodsType.销售SKU列表:
                case CommercialGoodsType.下架SKU列表:
                case CommercialGoodsType.库存不足SKU列表:
                case CommercialGoodsType.缺货变价SKU列表:
                case CommercialGoodsType.缺货待更SKU列表:
                    {
                        IsChildState1 = true;
                        Group = OrderGroup.产品维护;
                    }
                    break;
                case CommercialGoodsType.手工捆绑关联商品:
                    Group = OrderGroup.手工绑定商品;
                    break;
                case CommercialGoodsType.待绑定商品:
                case CommercialGoodsType.待组合商品:
                    {
                        IsChildState = true;
                        Group = OrderGroup.手工绑定商品;
                    }
                    break;
            }
        }

        public bool IsChildState { get; private set; }

        public bool IsChildState1 { get; private set; }

        public OrderGroup Group
        {
            get { return _group; }
            set
            {
                if (_group != value)
                {
                    _group = value;
                    OnPropertyChanged("Group");
                }
            }
        }

        public CommercialGoodsType CategoryName { get; private set; }

        public int Count
        {
            get { return _count; }
            set
            {
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged("Count");
                    // TitleCount is computed from Count, so its change is raised here too; without
                    // it a bound title would keep showing the old number.
                    OnPropertyChanged("TitleCount");
                }
            }
        }

        /// <summary>
        /// The getter ignores the backing field: for a count of 5 it returns the text
        /// DisplayHelper.GetDisplayName gives for the type followed by (5). The setter only stores
        /// a value and raises the change.
        /// </summary>
        public string TitleCount
        {
            get
            {
                return string.Format("{0}({1})", DisplayHelper.GetDisplayName(CategoryName), Count);
            }
            set
            {
                if (_titleCount != value)
                {
                    _titleCount = value;
                    OnPropertyChanged("TitleCount");
                }
            }
        }

        #region  本地手工

        /// <summary>
        /// A null product, or any entry other than 待绑定商品 and 待组合商品, accepts every product, so those
        /// entries do no filtering here.
        /// </summary>
        public bool Filter(ChoiceWarehouseProduct order)
        {
            if (order != null)
            {
                switch (CategoryName)
                {
                    case CommercialGoodsType.待绑定商品:
                        return order.ChoiceWarehouseStatus == ChoiceWarehouseStatus.货品已导入;
                    case CommercialGoodsType.待组合商品:
                        return order.ChoiceWarehouseStatus == ChoiceWarehouseStatus.货品已绑定;

                }
            }
            return true;
        }

        /// <summary>
        /// Most cases share the test "WarehouseProduct is null or RelationProduct is Binded".
        /// RelationProduct?.Bindstatus is null when RelationProduct is null, so such a SKU with a
        /// WarehouseProduct fails every equality test below but passes the != test of 未绑定SKU列表. A
        /// null SKU or an unlisted type is accepted.
        /// </summary>
        public bool Filter1(ChoiceSkuProduct order)
        {
            if (order != null)
            {
                switch (CategoryName)
                {
                    case CommercialGoodsType.商品SKU列表:
                        return order.WarehouseProduct == null || (order.RelationProduct?.Bindstatus == ChoiceBindStatus.Binded);
                    case CommercialGoodsType.销售SKU列表:
                        // OFFLINE and 订货 are tested as flags, so a status that carries either bit
                        // alongside others qualifies.
                        return order.SkuSaleStatus && (order.WarehouseProduct == null || order.RelationProduct?.Bindstatus == ChoiceBindStatus.Binded) && ((order.ProductStatus & ChoiceOnlineState.OFFLINE) == ChoiceOnlineState.OFFLINE || (order.ProductStatus & ChoiceOnlineState.订货) == ChoiceOnlineState.订货);
                    case CommercialGoodsType.下架SKU列表:
                        // This is not the exact opposite of the case above. A selling SKU that
                        // fails the binding test, for example one with a WarehouseProduct whose
                        // RelationProduct is 待更新, is in neither list.
                        return !order.SkuSaleStatus || ((order.WarehouseProduct == null || order.RelationProduct?.Bindstatus == ChoiceBindStatus.Binded) && (order.ProductStatus & ChoiceOnlineState.OFFLINE) != ChoiceOnlineState.OFFLINE && (order.ProductStatus & ChoiceOnlineState.订货) != ChoiceOnlineState.订货);
                    case CommercialGoodsType.未绑定SKU列表:
                        return order.WarehouseProduct != null && (order.RelationProduct?.Bindstatus != ChoiceBindStatus.Binded);
                    case CommercialGoodsType.库存不足SKU列表:
                        return order.WarehouseProduct != null && (order.RelationProduct?.Bindstatus == ChoiceBindStatus.库存不足);
                    case CommercialGoodsType.缺货变价SKU列表:
                        return order.WarehouseProduct != null && order.RelationProduct?.Bindstatus == ChoiceBindStatus.待更新;
                    case CommercialGoodsType.缺货待更SKU列表:
                        return order.WarehouseProduct != null && order.RelationProduct?.Bindstatus == ChoiceBindStatus.缺货待更;
                    default:
                        break;
                }
            }
            return true;
        }


        #endregion

        /// <summary>
        /// Returns new objects on each call, in a fixed order with child entries after the top
        /// entry of their group; every count starts at zero.
        /// </summary>
        public static WarehouseProductCategoryInfo[] CreateCategories()
        {


            return new[]
            {
                new WarehouseProductCategoryInfo(CommercialGoodsType.修改库存),
                new WarehouseProductCategoryInfo(CommercialGoodsType.商品SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.销售SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.下架SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.未绑定SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.库存不足SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.缺货变价SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.缺货待更SKU列表),
                new WarehouseProductCategoryInfo(CommercialGoodsType.手工捆绑关联商品),
                new WarehouseProductCategoryInfo(CommercialGoodsType.待绑定商品),
                new WarehouseProductCategoryInfo(CommercialGoodsType.待组合商品)
            };
        }
    }
}
