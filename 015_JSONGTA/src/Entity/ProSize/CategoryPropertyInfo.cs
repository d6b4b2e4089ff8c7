/*
 * Pairs one SizeInfo with the CategoryProperty entries that belong to it; both references are null
 * until assigned.
 */
using System.Collections.Generic;
using System.Windows;

namespace JSON.GTA.Entity.ProSize
{
    /// <summary>
	/// CategoryPropertyInfo
	/// </summary>
    public class CategoryPropertyInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CategoryPropertyInfo() { }

        public SizeInfo SizeInfo { get; set; }

        public List<CategoryProperty> CategoryPropertys { get; set; }

    }
}
