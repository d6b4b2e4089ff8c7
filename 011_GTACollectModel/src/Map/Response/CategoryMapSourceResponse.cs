/*
 * Answers a source category lookup with one overall map type and the candidate mapped categories,
 * each with its usage counts.
 */
using System;
using System.Collections.Generic;

namespace GTA.Collect.Model.Map.Response
{
    public class CategoryMapSourceResponse
    {
        /// <summary>
        /// 映射类型
        /// </summary>
        public Enum.MapType MapType { get; set; }
        /// <summary>
        /// 源性属信息集合
        /// </summary>
        public List<MapCategoryInfo> MapCateogoryInfos { get; set; }

    }
}
