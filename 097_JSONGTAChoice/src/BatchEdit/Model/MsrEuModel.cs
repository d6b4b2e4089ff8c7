/*
 * Batch-edits a product's EU responsible person. Both processors are given the shop and receive
 * the whole product from GetValue. Only MsrEuId and MsrEuName of their result are copied back.
 */
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity;
using System;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    /// <summary>
    /// 欧盟责任人
    /// </summary>
    class MsrEuModel : SimpleModelBase<ChoiceProductInfo>
    {
        public MsrEuModel(OnlineShop currentShop)
        {
            // A null shop fails here with ArgumentNullException, so GenProcessors can pass
            // _currentShop to both processors without a check.
            if (currentShop == null)
            {
                throw new ArgumentNullException(paramName: "currentShop");
            }

            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "欧盟责任人"; }
        }

        public override string Category { get; set; } = "属性";

        private readonly OnlineShop _currentShop;
        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
            {
                new AlterMsrEuProcessor(_currentShop),
                new ReplaceMsrEuProcessor(_currentShop),
            };
        }

        protected override ChoiceProductInfo GetValue(ChoiceProductInfo product)
        {
            return product;
        }

        protected override void SetValue(ref ChoiceProductInfo product, ChoiceProductInfo value)
        {
            // Id and name are copied together so the two fields stay paired on the product.
            product.MsrEuId = value.MsrEuId;
            product.MsrEuName = value.MsrEuName;
        }
    }
}
