/*
 * Declares storage for product attributes, their values and attribute templates: save, update,
 * list and delete, including a bulk DeleteAllAttrData and deletes by integer sequence id.
 */
using JSON.GTA.Wish.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Wish.DAL
{
    public interface IProductAttrDAL
    {
        void SaveAttribute(ProductAttribute attr);
        ProductAttribute[] GetAllAttribute();
        void DeleteAttrValue(int seqID);
        void DeleteAllAttrData();
        void UpdateAttribute(ProductAttribute attr);
        void SaveAttrValeuByAttrName(ProductAttrValue[] values);
        void SaveTemplate(WishProAttrTemplate template);
        void UpdateTemplate(WishProAttrTemplate template);
        void DeleteTemplate(int seqId);
        List<WishProAttrTemplate> GetTemplateList();
    }
}
