/*
 * Holds one keyword category search's state: the full category list, the keyword, and the
 * collected matches with their ancestors.
 */
using System.Collections.Generic;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.BLL
{
    public class CategorySearch
    {
        public List<LazadaProductCategory> source { get; set; }
        public string keyWrord { get; set; }
        public List<LazadaProductCategory> ListCategory { get; set; }
    }
}
