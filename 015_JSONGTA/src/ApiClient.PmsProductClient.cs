using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static PmsProductClient GetPmsProductClient() { return new PmsProductClient(); }

        /// <summary>
        /// The vendor's product service (category names, category maps, product library).
        /// </summary>
        public partial class PmsProductClient
        {
            /// <summary>
            /// The category with its Chinese name filled in.
            /// </summary>
            public ChineseCategory SelectChineseCategory(ChineseCategory category)
            {
                return Post<ChineseCategory>("PmsProduct", "SelectChineseCategory", category);
            }

            /// <summary>
            /// Records a product moved from one shop to another.
            /// </summary>
            public bool InsertPmsProductData(PmsProRelationInfo relation)
            {
                return Post<bool>("PmsProduct", "InsertPmsProductData", new { MemberId = AppContext.AccountId, Relation = relation });
            }

            /// <summary>
            /// The target platform's category for a source category (TargetCategoryID and TargetCategory filled); null when none is mapped.
            /// </summary>
            public CategoryMap SelectCategoryMap(CategoryMap map)
            {
                return Post<CategoryMap>("PmsProduct", "SelectCategoryMap", map);
            }
        }
    }
}
