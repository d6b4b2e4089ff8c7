/*
 * Carries one attribute mapping within a product category: a source attribute name and value
 * paired with a target name and value, plus an Identifier string. It has no behaviour of its own.
 */
namespace JSON.GTA.Lazada.Entity
{
    public class LazadaProductMapping
    {
        public long ProductCategoryId
        {
            get;
            set;
        }
        public string SourceAttrName
        {
            get;
            set;
        }
        public string SourceAttrValue
        {
            get;
            set;
        }
        public string TargetAttrName
        {
            get;
            set;
        }
        public string TargetAttrValue
        {
            get;
            set;
        }
        public string Identifier
        {
            get;
            set;
        }
    }
}
