using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 产品的本地状态枚举定义
    /// </summary>
    public enum ProductLocalStatus : byte
    {
        /// <summary>
        /// 与网上一致
        /// </summary>
        [Display(Name = "与网上一致")]
        None = 0,
        /// <summary>
        /// 修改过
        /// </summary>
        [Display(Name = "修改过")]
        Changed = 1,
        /// <summary>
        /// 草稿
        /// </summary>
        [Display(Name = "草稿")]
        Draft = 2,
        /// <summary>
        /// 回收站
        /// </summary>
        [Display(Name = "回收站")]
        Delete = 3,
        /// <summary>
        /// 发布失败
        /// </summary>
        [Display(Name = "发布失败")]
        PublishFail = 4
    };

    /// <summary>
    /// 商品的SKU状态
    /// </summary>
    public enum ProductSkuStatus : byte
    {
        /// <summary>
        /// 禁用
        /// </summary>
        [Display(Name = "禁用")]
        Disable = 0,
        /// <summary>
        /// 启用
        /// </summary>
        [Display(Name="启用")]
        Enable = 1,
        /// <summary>
        /// 启用（接口与商品库的叫法）
        /// </summary>
        [Display(Name = "启用")]
        Used = Enable,
        [Display(Name = "启用")]
        Usable = Enable,
        /// <summary>
        /// 禁用（接口的叫法）
        /// </summary>
        [Display(Name = "禁用")]
        Unused = Disable
    }

    /// <summary>
    /// 商品的规格模式
    /// </summary>
    public enum ProductSpecStatus : byte
    {
        /// <summary>
        /// 单规格
        /// </summary>
        [Display(Name = "单规格")]
        Single = 0,
        /// <summary>
        /// 多规格
        /// </summary>
        [Display(Name = "多规格")]
        Multiple = 1,
        /// <summary>
        /// DIY定制
        /// </summary>
        [Display(Name = "DIY定制")]
        DIY = 2,
        /// <summary>
        /// 单规格（不用规格，接口的叫法）
        /// </summary>
        [Display(Name = "单规格")]
        Unused = Single
    }

    /// <summary>
    /// 商品目前网上的状态
    /// </summary>
    public enum ProductOnlineStatus : byte {
        /// <summary>
        /// 下架
        /// </summary>
        [Display(Name = "下架")]
        Offline = 0,
        /// <summary>
        /// 上架
        /// </summary>
        [Display(Name = "上架")]
        Online = 1,
        /// <summary>
        /// 上架（批量修改的叫法）
        /// </summary>
        [Display(Name = "上架")]
        OnListing = Online,
        /// <summary>
        /// 下架（批量修改的叫法）
        /// </summary>
        [Display(Name = "下架")]
        UnListed = Offline
    }
}
