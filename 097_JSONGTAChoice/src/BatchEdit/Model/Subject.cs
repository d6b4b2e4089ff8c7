using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// Title edit. The value pairs the product's subject list with the locale last picked in LocaleTypes,
    /// so processors know which language to change.
    /// </summary>
    class Subject : SimpleModelBase<KeyValuePair<List<ChoiceProductSubject>, Locale>>
    {
        public override string Category { get; set; } = "基本信息";

        public Subject()
        {
            this.LocaleTypes = new List<Locale>();
        }

        public override string Title => "标题";
        public override bool IsMultilingual => true;
        protected override KeyValuePair<List<ChoiceProductSubject>, Locale> GetValue(ChoiceProductInfo product)
        {
            // This passes the product's own list, not a copy.
            return new KeyValuePair<List<ChoiceProductSubject>, Locale>(product.SubjectList, LocaleTypes.LastOrDefault());
        }

        public List<Locale> LocaleTypes { get; set; }

        private IProcessor[] processors;
        /// <summary>
        /// The processors are built once and reused, so the same instances and index order last for
        /// the life of the model.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            if (processors == null)
            {
                processors = new IProcessor[]
                {
                        new FrontAddTextMultilingual(true),    new FrontRemoveTextMultilingual(true),

                        new FrontAddTextMultilingual(false),    new FrontRemoveTextMultilingual(false),


                        new FindAndReplaceTextMultilingual(),
                        new ReplaceAllTextMultilingual(),

                        new KeepNumberMultilingual(KeepNumberMultilingual.ReserveWay.Before),//保数字   前几个，后几个
                        new KeepNumberMultilingual(KeepNumberMultilingual.ReserveWay.Later),
                        new RemoveInvalidCharactersMultilingual(),

                        new FirstLetterToUpperMultilingual(FirstLetterToUpperMultilingual.SubjectHandle.FirstToUpper),   //首字母大写
                        new FirstLetterToUpperMultilingual(FirstLetterToUpperMultilingual.SubjectHandle.FirstLetterToUpper),//首字母转换大写
                        new FirstLetterToUpperMultilingual(FirstLetterToUpperMultilingual.SubjectHandle.ToUpper),//所有字母转换大写
                        new FirstLetterToUpperMultilingual(FirstLetterToUpperMultilingual.SubjectHandle.ToLower),//所有字母转换小写
                };
            }
            return processors;
        }

        protected override void SetValue(ref ChoiceProductInfo product, KeyValuePair<List<ChoiceProductSubject>, Locale> value)
        {
            // The list is written back with the title in the product's language, which the save puts
            // over that language's entry. The locale in the pair is ignored here.
            product.SubjectList = value.Key;
            var locale = product.LocaleType;
            product.Subject = value.Key.FirstOrDefault(o => o.Locale == locale)?.Subject;
        }

    }

}
