using GTA.Collect.Model.Enum;
using JSON.GTA.API.Contract;
using System;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Request
{
    /// <summary>
    /// 映射保存请求
    /// </summary>
    public class MapSaveRequest
    {
        /// <summary>
        /// PropertyMaps starts empty, so callers can add property maps without a null check.
        /// </summary>
        public MapSaveRequest()
        {
            PropertyMaps = new List<PropertyMapSaveRequest>();
        }

        /// <summary>
        /// 属性映射集合
        /// </summary>
        public List<PropertyMapSaveRequest> PropertyMaps { get; set; }

        #region 源信息

        /// <summary>
        /// 源平台类型（采集平台类型）
        /// </summary>
        public PlatFormType SourcePlatformType { get; set; }

        /// <summary>
        /// 源平台类目名称
        /// </summary>
        public string SourceCategoryName { get; set; }

        /// <summary>
        /// 源类目平台Id
        /// </summary>
        public Int64? SourcePlatformId { get; set; }

        #endregion 源信息

        #region 映射信息

        /// <summary>
        /// 要改成的类目平台类型（目标平台类型，如天猫）
        /// </summary>
        public PlatFormType MapPlatformType { get; set; }

        /// <summary>
        /// 映射的网站
        /// （采集的源平台没有类目名称，所以这里写死平台类型）
        /// </summary>
        public ShopSite MapSite { get; set; }

        /// <summary>
        /// 映射平台类目名称
        /// </summary>
        public string MapCategoryName { get; set; }

        /// <summary>
        /// 映射类目平台Id
        /// </summary>
        public Int64? MapPlatformId { get; set; }

        #endregion 映射信息
    }

    /// <summary>
    /// 属性映射保存请求
    /// </summary>
    public class PropertyMapSaveRequest
    {
        /// <summary>
        /// PropertyValueMaps starts empty. The property's SourcePlatformId is a string here, while
        /// each value's SourcePlatformId is a nullable Int64, so the two are not interchangeable.
        /// </summary>
        public PropertyMapSaveRequest()
        {
            PropertyValueMaps = new List<ValueMapSaveRequest>();
        }

        /// <summary>
        /// 属性值映射
        /// </summary>
        public List<ValueMapSaveRequest> PropertyValueMaps { get; set; }

        /// <summary>
        /// 属性类型
        /// </summary>
        public PropertyType PropertyType { get; set; }

        /// <summary>
        /// 源属性平台Id
        /// </summary>
        public string SourcePlatformId { get; set; }

        /// <summary>
        /// 源属性名称
        /// </summary>
        public string SourcePropertyName { get; set; }

        /// <summary>
        /// 映射属性平台Id
        /// </summary>
        public Int64? MapPlatformId { get; set; }

        /// <summary>
        /// 映射属性名称
        /// </summary>
        public string MapPropertyName { get; set; }
    }

    /// <summary>
    /// 属性值映射请求对象
    /// </summary>
    public class ValueMapSaveRequest
    {
        /// <summary>
        /// 源属性值平台Id
        /// </summary>
        public Int64? SourcePlatformId { get; set; }

        /// <summary>
        /// 映射属性值平台Id
        /// </summary>
        public Int64? MapPlatformId { get; set; }

        /// <summary>
        /// 源属性值名称
        /// </summary>
        public string SourceValue { get; set; }

        /// <summary>
        /// 映射属性值名称
        /// </summary>
        public string MapValue { get; set; }
    }
}
