/*
 * Batch-edits a product's qualification entries, offering two QualificationStructProcessor
 * variants, and merges the edited entries into the existing ones by Key.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 资质信息
    /// </summary>
    internal class QualificationStruct : SimpleModelBase<CategoryQualification[]>
    {
        public override string Category { get; set; } = "基本信息";
        public override string Title
        {
            get { return "资质信息"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[] { new QualificationStructProcessor(0), new QualificationStructProcessor(1) };
        }

        protected override CategoryQualification[] GetValue(ChoiceProductInfo product)
        {
            return product.QualificationStruct;
        }

        /// <summary>
        /// If the current array fails IsEmptyAndGreaterThanZero, it is simply replaced by value.
        /// Otherwise a null value clears it, and a non-null value is merged: existing keys get the
        /// new Value and unknown keys are appended. Example: existing A=1, B=2 with value B=5, C=7
        /// gives A=1, B=5, C=7.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, CategoryQualification[] value)
        {
            if (product.QualificationStruct.IsEmptyAndGreaterThanZero() == false)
            {
                product.QualificationStruct = value;
            }
            else
            {
                if (value == null)
                {
                    product.QualificationStruct = null;
                }
                else
                {
                    // The merge works on a list copy of the current entries, so their original
                    // order is kept and new keys go to the end.
                    List<CategoryQualification> list = product.QualificationStruct.ToList();
                    foreach (var item in value)
                    {
                        if (list.Contains(i => i.Key == item.Key))
                        {
                            var dest = list.FirstOrDefault(i => i.Key == item.Key);
                            dest.Value = item.Value;
                        }
                        else
                        {
                            list.Add(item);
                        }
                    }
                    product.QualificationStruct = list.ToArray();
                }
            }
        }
    }
}
