/*
 * Sets a date-time value to the chosen time and ignores the current value. The argument starts
 * empty and is valid only once a time is set that is not earlier than the current local time.
 */
using System;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia.BatchEdit.Processor
{
    class AlterSaleTimeProcessor : ProcessorBase<Nullable<DateTime>, Nullable<DateTime>>
    {
        public override string Title
        {
            get { return "修改时间"; }
        }

        public override string DataTemplateKey
        {
            get { return "AlterSaleTimeProcessor"; }
        }

        protected override Nullable<DateTime> GetArgumentDefault()
        {
            return null;
        }

        protected override Nullable<DateTime> Process(Nullable<DateTime> value, Nullable<DateTime> argument)
        {
            return argument.HasValue ? argument : null;
        }

        protected override string VerifyArgument(DateTime? argument)
        {
            // The null default fails this check, so a time has to be picked first.
            if (argument.HasValue && argument >= DateTime.Now)
                return string.Empty;

            return "请选择一个有效的时间！";
        }
    }
}
