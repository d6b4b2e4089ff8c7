/*
 * Create, read, update and delete contract for AliNames records. Every lookup, existence check and
 * delete takes both an ID and a language type.
 */
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface INames : IBaseDAL
    {  
        #region ProductGroup Methods

        bool Exists(long ID, ALI_CATEGORY_LANGUAGE_TYPE type);
	    bool Add(AliNames productCategoryLanguage);
	    bool Update(AliNames productCategoryLanguage);
	    bool Delete(long ID, ALI_CATEGORY_LANGUAGE_TYPE type);
	    AliNames GetModel(long ID, ALI_CATEGORY_LANGUAGE_TYPE type);

        #endregion

    }
}
