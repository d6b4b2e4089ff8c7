/*
 * Edits the category qualification array of products. Index 0 replaces the array with the
 * qualifications the user ticked, and Index 1 clears it. The nested Info argument loads the
 * available qualifications in the background whenever its CategoryID changes. The user then ticks
 * entries, VerifyArgument checks that some are ticked in modify mode, and Process writes the
 * ticked ones.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Utilities;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal class QualificationStructProcessor : BatchEditBase.ProcessorBase<CategoryQualification[], QualificationStructProcessor.Info>
    {
        public QualificationStructProcessor(int index)
        {
            Index = index;
        }

        public int Index { get; set; }

        #region Overrides of ProcessorDefinition

        /// <summary>
        /// Index 0 is titled as a modify action. Index 1 and any other value are titled as clear,
        /// but only Index 1 clears in Process.
        /// </summary>
        public override string Title
        {
            get
            {
                switch (Index)
                {
                    case 0:
                        return "修改";
                    case 1:
                        return "清空";
                    default:
                        return "清空";
                }
            }
        }

        public override string DataTemplateKey
        {
            get { return "QualificationStructProcessor"; }
        }

        protected override string VerifyArgument(Info argument)
        {
            // The check is skipped while Qualifications is still null, for example before the
            // background load finishes. It is also skipped for any Index other than 0.
            if (Index == 0 && argument.Qualifications != null)
            {
                if (!argument.Qualifications.Where(i=>i.IsCheckBox).IsEmptyAndGreaterThanZero())
                    return "请勾选需要修改的资质信息";
            }
            return string.Empty;
        }

        protected override Info GetArgumentDefault()
        {
            #region 0


            return new Info(Index);

            #endregion
        }

        /// <summary>
        /// With Index 1 every product's qualifications become null. Otherwise a null list keeps the
        /// product's current value, and a loaded list is narrowed to the entries with IsCheckBox
        /// set.
        /// </summary>
        protected override CategoryQualification[] Process(CategoryQualification[] value, Info argument)
        {
            if (Index == 1)
                return null;
            if (argument.Qualifications == null)
                return value;
            return argument.Qualifications.Where(i=>i.IsCheckBox).ToArray();

        }

        #endregion

        #region Nested type: Info

        public class Info : INotifyPropertyChanged
        {
            private long _categoryID;

            private int _index;

            private bool _isWaiting;

            /// <summary>
            /// The handler list lives in this field, marked NonSerialized, so the explicit event
            /// accessors keep subscribers out of runtime serialization of Info.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            private CategoryQualification[] _qualifications;

            private string _waitMessage;

            public int Index
            {
                get { return _index; }
                private set
                {
                    if (_index != value)
                    {
                        _index = value;
                        OnPropertyChanged("Index");
                    }
                }
            }

            public Info(int index)
            {
                Index = index;
            }

            #region INotifyPropertyChanged Members

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            #endregion

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            public long CategoryID
            {
                get { return _categoryID; }
                set
                {
                    if (_categoryID != value)
                    {
                        _categoryID = value;
                        OnPropertyChanged("CategoryID");
                        // Clear mode needs no qualification list, so no lookup is started. Every
                        // other Index sets the busy state and fetches the list for the new
                        // category through ThreadProxy.
                        if (Index != 1)
                        {
                            IsWaiting = true;
                            WaitMessage = "正在获取资质信息";
                            ThreadProxy.Execute(ProductCategoryBLL.CreateInstance(AppContext.CurrentShop).CategoryQualificationsList, CategoryID,
                                                result =>
                                                    {
                                                        // The callback first clears the busy state, whether
                                                        // or not the call failed. On error it shows the
                                                        // message and leaves Qualifications as it was.
                                                        IsWaiting = false;
                                                        WaitMessage = "";
                                                        if (result.HasError)
                                                        {
                                                            UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                                                            return;
                                                        }
                                                        // The "as" cast sets Qualifications to null if the
                                                        // result is not a CategoryQualification array.
                                                        Qualifications = result.Result as CategoryQualification[];
                                                    }, null);
                        }
                    }
                }
            }


            public CategoryQualification[] Qualifications
            {
                get { return _qualifications; }
                set
                {
                    if (_qualifications != value)
                    {
                        _qualifications = value;
                        OnPropertyChanged("Qualifications");
                    }
                }
            }

            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        OnPropertyChanged("IsWaiting");
                        // Leaving the waiting state always clears the message, so callers need not
                        // reset it.
                        if (!_isWaiting)
                            WaitMessage = null;
                    }
                }
            }

            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        OnPropertyChanged("WaitMessage");
                    }
                }
            }

            #region Overrides of Object

            /// <summary>
            /// A null list is described as clearing, whatever the Index.
            /// </summary>
            public override string ToString()
            {
                if (Qualifications == null)
                    return "清空资质信息";
                return "修改资质信息";
            }

            #endregion
        }

        #endregion
    }
}
