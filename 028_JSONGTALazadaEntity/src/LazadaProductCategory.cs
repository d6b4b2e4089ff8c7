/*
 * Describes one node of a category tree, with its ids, two names, child list and leaf flag. It
 * lets a filter match the node by either name and displays both names.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Entity
{
    public class LazadaProductCategory : IFilter
    {
        public long CategoryId
        {
            get;
            set;
        }
        public long ParentId
        {
            get;
            set;
        }
        public string CategoryName
        {
            get;
            set;
        }
        public string CategoryCnName { get; set; }

        public List<LazadaProductCategory> Children
        {
            get;
            set;
        }
        public bool Leaf
        {
            get;
            set;
        }

        public bool Var { get; set; }

        /// <summary>
        /// Runs a case-insensitive substring search under the current culture, against CategoryName
        /// first and then CategoryCnName. A null CategoryCnName makes the second test false. An
        /// empty searchText matches every node, because IndexOf of an empty string returns 0.
        /// </summary>
        bool IFilter.IsMatch(string searchText)
        {
            return (CategoryName.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0) ||
                   (CategoryCnName?.IndexOf(searchText, 0, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }
        /// <summary>
        /// Returns "Name(CnName)", so "Phones" with "X" gives "Phones(X)". A blank CategoryCnName
        /// gives just CategoryName.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrWhiteSpace(CategoryCnName))
            {
                return CategoryName;
            }
            return CategoryName + "(" + CategoryCnName + ")";
        }
    }
}
