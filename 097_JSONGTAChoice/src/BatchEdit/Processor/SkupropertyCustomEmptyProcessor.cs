/*
 * Clears the custom value name on every SKU property in a list, using an argument type that
 * carries no settings. The skupropertyCustomEmptyProcessor class gives the processor an argument
 * to display and serialize: it writes an empty object and reads nothing back.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SkupropertyCustomEmptyProcessor : ProcessorBase<List<AliProductSkuProperty>, skupropertyCustomEmptyProcessor>
    {

        public override string Title
        {
            get { return "清空"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "NullDataTemplate";
            }
        }

        protected override skupropertyCustomEmptyProcessor GetArgumentDefault()
        {
            return new skupropertyCustomEmptyProcessor();
        }

        /// <summary>
        /// Edits the entries in place and returns the same list. Clearing happens only when
        /// IsEmptyAndGreaterThanZero returns true; otherwise the list comes back untouched. The
        /// argument is not read.
        /// </summary>
        protected override List<AliProductSkuProperty> Process(List<AliProductSkuProperty> value, skupropertyCustomEmptyProcessor argument)
        {
            if (value.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in value)
                {                   
                    item.CustomAttrValue = null;
                }
            }

            return value;

        }

    }
    public class skupropertyCustomEmptyProcessor : ProcessorConvert
    {
        public override string ToString()
        {
            return "清空规格属性自定义名称";
        }

        public override string SerializeObject()
        {
                      
            return SerializeObject(new
            {
                
            });
        }

        /// <summary>
        /// There is nothing to restore, since the argument holds no fields.
        /// </summary>
        public override void DeserializeObject(string Data)
        {
            
        }
        
    }
    
}
