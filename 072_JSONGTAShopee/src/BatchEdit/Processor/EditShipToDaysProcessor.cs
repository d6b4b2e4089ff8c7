/*
 * Sets the ship-to days of each product to the chosen positive number, which defaults to 3; a
 * non-positive argument keeps the existing value.
 */
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    class EditShipToDaysProcessor : ProcessorBase<int, int>
    {
        public override string DataTemplateKey
        {
            get
            {
                return "EditShipToDaysProcessor";
            }
        }

        public override string Title
        {
            get { return "修改发货时间"; }
        }

        protected override int GetArgumentDefault()
        {
            return 3;
        }

        /// <summary>
        /// 执行替换
        /// </summary>
        /// <param name="value">输入</param>
        /// <param name="argument">参数</param>
        /// <returns>返回</returns>
        protected override int Process(int value, int argument)
        {
            // Zero or negative means "no change", so the input value is returned unchanged.
            if (argument > 0)
            {
                return argument;
            }
            return value;
        }
    }
}
