/*
 * Base paging request. Its setters clamp out-of-range values instead of rejecting them, whether or
 * not attribute validation runs.
 */
using System.ComponentModel.DataAnnotations;

namespace GTA.Collect.Model.Paging
{
    /// <summary>
    /// 分页对象
    /// </summary>
    public class Paging
    {
        public Paging()
        {
            PageSize = 100;
            PageIndex = 1;
        }

        private int _pageSize;

        /// <summary>
        /// 分页大小
        /// </summary>
        [RegularExpression(@"^([1-9]|[1-9][0-9]|100)$", ErrorMessage = "PageSize必须在1和100之间。")]//采集箱是从1688API获取数据，每页数据最大是100。
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                // Values of 0 or 500 both become 100, so zero, negative and too-large sizes all
                // fall back to the maximum rather than to 1.
                if (value <= 0 || value > 100)
                {
                    _pageSize = 100;
                }
                else
                {
                    _pageSize = value;
                }
            }
        }

        private int _pageIndex;

        /// <summary>
        /// 当前页索引
        /// </summary>
        [RegularExpression(@"^([1-9]|[1-9][0-9]+)$", ErrorMessage = "PageIndex必须大于等于1。")]
        public int PageIndex
        {
            get { return _pageIndex; }
            set
            {
                // Zero or a negative index becomes 1, so page ranges computed from it always start
                // at row 1 or later.
                if (value <= 0)
                {
                    _pageIndex = 1;
                }
                else
                {
                    _pageIndex = value;
                }
            }
        }

        /// <summary>
        /// 下一页链接地址記号
        /// </summary>
        public string NextUrl { get; set; }
    }
}
