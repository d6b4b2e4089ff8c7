/*
 * Defines the model side of batch editing: each model names a product field, supplies a list of
 * processors, and runs one of them over that field. ModelBase.Process reads the field with
 * GetValue, transforms it through the abstract Process overload and stores it with SetValue.
 * SimpleModelBase hands the value straight to the processor. TextModelBase supplies shared text
 * processor lists, and NumberModelBase builds numeric processors for a given number of decimals.
 * Changes to the selection and to IsCommon raise PropertyChanged.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 模型(抽象基类)。
    /// </summary>
    /// <typeparam name="T1">模型之中的值的类型。</typeparam>
    /// <typeparam name="T2">模型处理器处理的实际的值的类型。一般情况不用管这个类型, 只需要把它和T1币设置为相同的类型。</typeparam>
    public abstract class ModelBase<T1,T2>: IModel
    {
        /// <summary>
        /// 模型的显示内容。
        /// </summary>
        public abstract string Title { get; }

        public abstract string Category { get; set; }
        
        #region 处理器仓储部分
        /// <summary>
        /// Called lazily by Processors the first time the list is needed, not in the constructor,
        /// so overrides can use fields set in the constructor and virtual members such as
        /// IsMultiline.
        /// </summary>
        protected abstract IProcessor[] GenProcessors();
        int _selectionProcessorIndex;

        /// <summary>
        /// Index into Processors. PropertyChanged is raised only when the value actually changes,
        /// and IsCommon follows the same rule.
        /// </summary>
        public int SelectedProcessorIndex
        {
            get { return _selectionProcessorIndex; }
            set 
            {
                if (_selectionProcessorIndex != value)
                {
                    _selectionProcessorIndex = value;
                    OnPropertyChanged(nameof(SelectedProcessorIndex));
                }
            }
        }

        /// <summary>
        /// Uses the stored selection; an index outside Processors makes the array access throw
        /// IndexOutOfRangeException.
        /// </summary>
        public IProcessor GetSelectedProcessor()
        {
            return Processors[SelectedProcessorIndex];
        }
        private IProcessor GetSelectedProcessor(int selectedProcessorIndex)
        {
            return Processors[selectedProcessorIndex];
        }

        /// <summary>
        /// Maps the field value through the processor. T1 and T2 differ when the processor works on
        /// parts of the value, as with the per-SKU doubles in the ProSkuInfo models.
        /// </summary>
        protected abstract T1 Process(T1 value, IProcessor processor, object argument);

        /// <summary>
        /// Uses the index passed in, not SelectedProcessorIndex. The steps run in order: GetValue
        /// reads, Process transforms, SetValue stores. For example, PriceModel wraps the SKU list,
        /// runs each SkuPrice through the processor and assigns the list back.
        /// </summary>
        public void Process(ref AriseProduct product,int selectedProcessorIndex, object argument)
        {
            SetValue(ref product, Process(GetValue(product), GetSelectedProcessor(selectedProcessorIndex), argument));
        }

        protected abstract T1 GetValue(AriseProduct product);
        /// <summary>
        /// The product is passed by ref, so an implementation may replace the caller's whole
        /// product, as the whole-product models do.
        /// </summary>
        protected abstract void SetValue(ref AriseProduct product, T1 value);
        #endregion

        #region 普通和通用
        bool _isCommon;
        /// <summary>
        /// 普通产品类型, 这种类型的主界面批量修改页面的【通用】页面就可以修改的产品。
        /// 例如详情
        /// </summary>
        public virtual bool IsUnique { get { return false; } }

        public bool IsCommon
        {
            get { return _isCommon; }
            set
            {
                if (_isCommon != value)
                {
                    _isCommon = value;
                    OnPropertyChanged(nameof(IsCommon));
                }
            }
        }

        /// <summary>
        /// ProductCategory overrides this to true.
        /// </summary>
        public virtual bool IsTop { get { return false; } }
        #endregion

        #region 同groupbox下的Combox (对一个产品中ModelBase的设计)
        IProcessor[] _processors;
        /// <summary>
        /// Builds the list on first access and returns the same array afterwards, so an index stays
        /// bound to the same processor instance for the model's lifetime.
        /// </summary>
        public IProcessor[] Processors
        {
            get 
            {
                if (_processors == null)
                {
                    _processors = GenProcessors();
                }
                return _processors;
            }
        }
        #endregion

        /// <summary>
        /// 属性改变事件。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发属性改变事件。
        /// </summary>
        /// <param name="propertyName">属性名称。</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// 简单的Model基类, T1和T2相同时可以用这个类。
    /// </summary>
    public abstract class SimpleModelBase<T>: ModelBase<T, T>
    {
        public abstract override string Title { get; }

        protected abstract override IProcessor[] GenProcessors();

        /// <summary>
        /// T1 and T2 are the same type, so the value goes to the processor unchanged and its result
        /// is returned as is.
        /// </summary>
        protected override T Process(T value, IProcessor processor, object argument)
        {
            return processor.Process(value, argument);
        }

        protected abstract override T GetValue(AriseProduct product);

        protected abstract override void SetValue(ref AriseProduct product, T value);
    }

    /// <summary>
    /// Text界面的ModelBase
    /// </summary>
    public abstract class TextModelBase : SimpleModelBase<string>
    {
        public abstract override string Title { get; }

        /// <summary>
        /// Static, so every TextModelBase instance that uses this list shares these processor
        /// objects. The multiline and single-line lists are separate arrays holding the same
        /// processor kinds in the same order.
        /// </summary>
        public static readonly IProcessor[] ProcessorsForMultiline = new IProcessor[]
                {
                    new FrontAddTextProcessor(true),
                    new BehindAddTextProcessor(true),
                    new FrontRemoveTextProcessor(true),
                    new BehindRemoveTextProcessor(true),
                    new FindAndReplaceTextProcessor(true),
                    new ReplaceAllTextProcessor(true),

                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireSentence),
                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Word),
                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Proper),
                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper),
                };

        public static readonly IProcessor[] ProcessorsForSingle = new IProcessor[]
                {
                    new FrontAddTextProcessor(true),
                    new BehindAddTextProcessor(true),
                    new FrontRemoveTextProcessor(true),
                    new BehindRemoveTextProcessor(true),
                    new FindAndReplaceTextProcessor(true),
                    new ReplaceAllTextProcessor(true),

                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireSentence),
                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Word),
                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.Proper),
                    new FirstLetterToUpperTextProcessor(false,FirstLetterToUpperTextProcessor.SubjectHandle.EntireUpper),
                };

        public virtual bool IsMultiline { get { return false; } }

        /// <summary>
        /// IsMultiline picks between the two shared lists. DescriptionModel overrides this method
        /// instead to supply its own list.
        /// </summary>
        protected override IProcessor[] GenProcessors()
        {
            if (IsMultiline)
            {
                return ProcessorsForMultiline;
            }
            else
            {
                return ProcessorsForSingle;
            }
        }

        protected abstract override string GetValue(AriseProduct product);

        protected abstract override void SetValue(ref AriseProduct product, string value);
    }

    /// <summary>
    /// Number界面的基类,处理双精度问题。
    /// </summary>
    abstract class NumberModelBase : SimpleModelBase<double>
    {
        /// <summary>
        /// Decimals defaults to 0 and is passed to each numeric processor that GenProcessors
        /// builds.
        /// </summary>
        public NumberModelBase(int decimals = 0)
        {
            Decimals = decimals;
        }

        public abstract override string Title { get; }

        public int Decimals { get; private set; }

        protected override IProcessor[] GenProcessors()
        {
            return CreateNumberProecssors(Decimals);
        }
        /// <summary>
        /// Also called with 2 by the ProSkuInfo models. Every call returns new instances, and
        /// NumberKeepDigitProcessor is the one entry built without the decimals value.
        /// </summary>
        internal static IProcessor[] CreateNumberProecssors(int decimals)
        {
            return new IProcessor[]
                {
                    new AddNumberProcessor(decimals),
                    new AddPercentageProcessor(decimals),
                    new SubtractNumberProcessor(decimals),
                    new SubtractPercentageProcessor(decimals),
                    new MultiplyNumberProcessor(decimals),
                    new DivideNumberProcessor(decimals),
                    new ReplaceNumberProcessor(decimals),
                    new NumberKeepDigitProcessor(),
                };
        }

        protected abstract override double GetValue(AriseProduct product);

        protected abstract override void SetValue(ref AriseProduct product, double value);
    }
}
