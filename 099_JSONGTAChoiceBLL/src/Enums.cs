using JSON.GTA.BLL;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.CaptureData;
using GTA.Collect.Model;

using JSON.GTA.API.Contract;


using System.ComponentModel.DataAnnotations;

using JSON.GTA.ControlLibrary;
using JSON.GTA.Choice.API;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Choice.Entity.Enum;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// Which list a product view shows; the values other than Default only apply to warehouse
    /// operations.
    /// </summary>
    public enum ProductListView
    { 
        Default,//默认:进货池、调货列表
        /// <summary>
        /// 仓库操作独有
        /// </summary>
        Offline, //下架
        /// <summary>
        /// 仓库操作独有
        /// </summary>
        Changed, //改动--指新上架时改错，那么就要再上架改正
        /// <summary>
        /// 仓库操作独有
        /// </summary>
        PublicFail,//上架失败
        // Products that failed the platform audit: their list shows the error column.
        AuditFailure
    }

    /// <summary>
    /// 仓库搜索的方式
    /// </summary> 
    public enum WarehouseProductSearchType
    {
        /// <summary>
        /// The display names are the labels shown to the user; the numbers start at 1, so the
        /// default value 0 matches no search type.
        /// </summary>
        [Display(Name = "商品ID")]
        ProductId = 1,
        [Display(Name = "货品ID")]
        ScitemId = 2,
        [Display(Name = "货品编码")]
        ItemCode = 3,
        [Display(Name = "货品条码")]
        WhcbarCode = 4,
        [Display(Name = "商品名称")]
        CommodityName = 5,
        [Display(Name = "货品名称")]
        WarehouseName = 6,
        [Display(Name = "模糊搜索")]
        FuzzySearch = 7
    }

    /// <summary>
    /// Not public, so it can be used only inside this assembly.
    /// </summary>
    enum SearchLocalType
    {
        ToBeAnnounced,
        LocalAdd,
        Changed,
        Draft,
        Delete,
        PublishFail,
        Collect
    }
}
