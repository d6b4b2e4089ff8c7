/*
 * Plain data holder for a category's numeric id plus its English and local names.
 */
using System.Windows;

namespace JSON.GTA.Entity.ProSize
{
    public class CategoryInfo
    {
        public CategoryInfo()
        { }

        public int CategoryId { get; set; }
        public string EnName { get; set; }
        public string Name { get; set; }
    }
}
