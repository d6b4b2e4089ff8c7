/*
 * Carries paging input and paged results: PageListModel<T> adds rows and a total whose setter
 * pulls PageIndex back to the last existing page, and the extensions project rows to another type
 * or normalize paging values. The Total setter reads PageSize and PageIndex, so those must be set
 * before Total for its clamp to use the right numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.ERP.Entity
{
    public class PageQueryModel
    {
        /// <summary>
        /// 第几页 默认第一页
        /// </summary>
        public int PageIndex { get; set; } = 1;

        /// <summary>
        /// 每页显示的条数
        /// </summary>
        public int PageSize { get; set; } = 100;
    }

    public class PageListModel<T> : PageQueryModel
    {
        private int _total;

        /// <summary>
        /// 数据行
        /// </summary>
        public IList<T> Rows { get; set; }


        /// <summary>
        /// 总条数
        /// </summary>
        public int Total
        {
            get
            {
                return _total;
            }
            set
            {
                if (value > 0)
                {
                    // Ceiling division: 250 rows at 100 per page gives 2 remainder 50, so 3 pages,
                    // and a requested page 5 becomes 3. A total of 0 skips this and leaves
                    // PageIndex as it was.
                    var page = value % PageSize == 0 ? value / PageSize : (value / PageSize) + 1;
                    //查询的页数 大于 总页数，将总页数 赋值给页码
                    if (PageIndex > page)
                    {
                        PageIndex = page;
                    }
                }
                _total = value;
            }
        }
    }

    public static class PageListModelExtend
    {
        /// <summary>
        /// 转换类
        /// </summary>
        /// <typeparam name="In"></typeparam>
        /// <typeparam name="Out"></typeparam>
        /// <param name="InDto"></param>
        /// <param name="func"></param>
        /// <returns></returns>
        public static PageListModel<Out> Format<In, Out>(this PageListModel<In> InDto, Func<In, Out> func)
        {
            // Initializer order matters here: PageSize and PageIndex are copied before Total, so
            // the clamp in the Total setter uses them.
            return new PageListModel<Out>
            {
                PageIndex = InDto.PageIndex,
                PageSize = InDto.PageSize,
                Total = InDto.Total,
                Rows = InDto.Rows.Select(func).ToList()
            };
        }

        /// <summary>
        /// 给Search赋值默认值
        /// </summary>
        /// <param name="search"></param>
        public static T SetSearch<T>(this T search) where T : PageQueryModel, new()
        {
            if (search == null)
            {
                search = new T();
            }

            // A PageSize below 1 becomes 50, not the default 100. A null search is replaced by a
            // new T, so callers must use the returned object.
            search.PageSize = search.PageSize < 1 ? 50 : search.PageSize;
            search.PageIndex = search.PageIndex < 1 ? 1 : search.PageIndex;
            return search;
        }

    }
}
