/*
 * Holds one node of a product category tree: its id, parent id, plain and Chinese names, child
 * nodes, leaf flag and level. ToString and the explicit IFilter.IsMatch both read the two names. A
 * category therefore prints with both names and is found by a search on either one.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Arise.Entity
{
    public class AriseProductCategory: IFilter
    {
        /// <summary>
        ///  Id
        /// </summary>
        public Int64 CategoryId{get; set; }

        /// <summary>
        /// 父Id
        /// </summary>
        public Int64 ParentId{ get; set; }

        /// <summary>
        /// 类目名称
        /// </summary>
        public string CategoryName{ get; set; }

        /// <summary>
        /// 类目中文名称
        /// </summary>
        public string CategoryCnName {get; set; }

        /// <summary>
        ///     子分类
        /// </summary>
        public List<AriseProductCategory> Children { get; set; }
        /// <summary>
        /// 是否叶子
        /// </summary>
        public bool Leaf{ get; set; }

        /// <summary>
        /// 分类的等级
        /// </summary>
        public int CategoryLevel{get; set;}

        public override string ToString()
        {
            // A null, empty or whitespace Chinese name falls back to the plain name alone, so
            // "Toys" prints as "Toys" rather than "Toys()".
            if (string.IsNullOrWhiteSpace(CategoryCnName))
            {
                return CategoryName; 
            }
            else
            {
                // With both names present the result is like "Toys(玩具)".
                return CategoryName + "(" + CategoryCnName + ")";
            }
        }

        bool IFilter.IsMatch(string searchText)
        {
            // Matching is a case-insensitive substring test under the current culture, run on
            // either name. For example, "toy" hits "Toys". The ?. on CategoryCnName makes a null
            // Chinese name count as no match instead of throwing.
            return this.CategoryName.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0 || this.CategoryCnName?.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0;

        }
    }
}
