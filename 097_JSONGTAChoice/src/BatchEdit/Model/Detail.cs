using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 详描。
    /// </summary>
    internal class Detail : SimpleModelBase<KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale>>
    {
        public override string Title
        {
            get { return "描述"; }
        }

        public override string Category { get; set; } = "详描";

        private OnlineShop _currentShop;
        private IProcessor[] processors;

        public Detail(OnlineShop currentShop)
        {
            _currentShop = currentShop;
            LocaleTypes = new List<Locale>();
        }

        public override bool IsMultilingual
        {
            get { return true; }
        }

        /// <summary>
        /// The array is cached in a field, so every call returns the same processor instances.
        /// ModelBase also caches the result of its first call in Processors.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            if (processors == null)
            {
                processors = new IProcessor[]
               {
                       new DetailNewText(index: 1), //新增代码类文本 //新增代码类文本
                       new DetailNewText(index: 2), //新增代码类文本——后置
                       new DetailNewText(index: 3), //新增代码类文本——追加

                       new FindAndReplaceHtmlProcessor(), //替换
                       new RemoveHtmlCharactersProcessor(isxxx: true), //各类代码类文本移除

                       new RemoveHtmlCharactersProcessor(isxxx: false), //文本移除
                       new EmptyDetailProcessor() //根据产品详描填充
               };
            }
            return processors;
        }

        /// <summary>
        /// 详描 支持的语言列表。
        /// </summary>
        public List<Locale> LocaleTypes { get; set; }

        /// <summary>
        /// The locale is carried alongside the details so that processors can tell which language
        /// to edit. It is the one last picked in LocaleTypes at the moment of the call.
        /// </summary>
        protected override KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> GetValue(ChoiceProductInfo product)
        {
            return new KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale>(product.DetailSourceList, LocaleTypes.LastOrDefault());
        }

        /// <summary>
        /// Only the detail list is written back. A locale changed by a processor in the pair's
        /// Value is dropped.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, KeyValuePair<ReadOnlyCollection<DeTailLocale>, Locale> value)
        {
            product.DetailSourceList=value.Key;               
        }
    }
}
