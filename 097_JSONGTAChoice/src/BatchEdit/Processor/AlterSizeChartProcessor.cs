/*
 * Batch-edit step that replaces each product's size chart with the one the user built as the
 * argument.
 */
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Entity;
using System;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class AlterSizeChartProcessor : BatchEditBase.ProcessorBase<SizeChart.Info, SizeChart.Info>
    {
        /// <summary>
        /// The shop is required, so a null shop throws at construction.
        /// </summary>
        public AlterSizeChartProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this.CurrentShop = currentShop;
        }


        public override string Title
        {
            get { return "修改尺码表"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AlterSizeChartProcessor";
            }
        }

        public OnlineShop CurrentShop
        {
            get;
            private set;
        }

        protected override SizeChart.Info GetArgumentDefault()
        {
            return new SizeChart.Info();
        }

        /// <summary>
        /// The product's own chart is discarded and the argument object itself is returned, so
        /// every processed product ends up referring to the same size chart instance.
        /// </summary>
        protected override SizeChart.Info Process(SizeChart.Info value, SizeChart.Info argument)
        {
            return argument;
        }
    }
}
