/*
 * Batch-edits the size chart of products in one category. The alter processor collects a category
 * and a size chart into a SizeChart.Info. SetValue then writes the size chart only to products
 * whose CategoryId matches and leaves the others alone. Info checks that a category was chosen and
 * serialises both IDs so the edit can be saved and reloaded.
 */
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Choice.BatchEdit.Processor;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    internal class SizeChart : SimpleModelBase<SizeChart.Info>
    {
        public override string Category { get; set; } = "属性";
        private readonly OnlineShop _currentShop;

        /// <summary>
        /// A null shop is rejected because the processor is built from it.
        /// </summary>
        public SizeChart(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new System.ArgumentNullException("currentShop");
            }
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "尺码表"; }
        }

        protected override BatchEditBase.IProcessor[] GenProcessors()
        {
            return new BatchEditBase.IProcessor[]
                       {
                          new AlterSizeChartProcessor(_currentShop)
                       };
        }

        /// <summary>
        /// Always returns null; the product's current size chart is not read.
        /// </summary>
        protected override Info GetValue(ChoiceProductInfo product)
        {
            return null;
        }

        /// <summary>
        /// Products in any other category are skipped. With Info.CategoryId 5, a product in
        /// category 5 gets the new SizeChartId and one in category 6 is unchanged.
        /// </summary>
        protected override void SetValue(ref ChoiceProductInfo product, Info value)
        {
            if (product.CategoryId == value.CategoryId)
            {
                product.SizeChartId = value.SizeChartId;
            }
        }

        /// <summary>
        /// 类目过滤信息
        /// </summary>
        public class Info : ProcessorConvert, IDataErrorInfo
        {
            /// <summary>
            /// Both IDs start at 0, which the CategoryId check treats as no category chosen.
            /// </summary>
            private long _categoryId;
            private long _sizeChartId;

            /// <summary>
            /// The setters raise a change notification only when the value really changes, so
            /// setting the same ID twice fires once.
            /// </summary>
            public long CategoryId
            {
                get { return _categoryId; }
                set
                {
                    if (_categoryId != value)
                    {
                        _categoryId = value;
                        this.OnPropertyChanged("CategoryId");
                    }
                }
            }

            public long SizeChartId
            {
                get { return _sizeChartId; }
                set
                {
                    if (_sizeChartId != value)
                    {
                        _sizeChartId = value;
                        this.OnPropertyChanged("SizeChartId");
                    }
                }
            }

            #region IDataErrorInfo 成员

            /// <summary>
            /// Combines the per-column messages, skipping empty ones and joining the rest with new
            /// lines. With CategoryId 0 it holds just the category message; with a positive
            /// CategoryId it is empty.
            /// </summary>
            public string Error
            {
                get
                {
                    var errors = new[] { this["CategoryId"], this["SizeChartId"] };
                    return string.Join(System.Environment.NewLine, errors.Where(e => !string.IsNullOrEmpty(e)));
                }
            }

            /// <summary>
            /// Only CategoryId is checked, failing when it is zero or negative. SizeChartId and any
            /// other column name return an empty string.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "CategoryId":
                            if (CategoryId <= 0)
                            {
                                return "请先选择类目";
                            }
                            break;
                    }
                    return string.Empty;
                }
            }

            #endregion

            /// <summary>
            /// Describes the pending edit using both IDs.
            /// </summary>
            public override string ToString()
            {
                return string.Format("将所有类目ID为“{0}”产品的尺码表修改为“{1}”", CategoryId, SizeChartId);
            }

            /// <summary>
            /// Serialises only the two IDs, under the same names DeserializeObject reads.
            /// </summary>
            public override string SerializeObject()
            {
                return base.SerializeObject(new { CategoryId, SizeChartId });
            }

            /// <summary>
            /// Parses the saved text and assigns through the property setters, so change
            /// notifications fire for any ID that differs.
            /// </summary>
            public override void DeserializeObject(string Data)
            {
                JObject jo = JObject.Parse(Data);
                this.CategoryId = jo.Value<long>("CategoryId");
                this.SizeChartId = jo.Value<long>("SizeChartId");
            }
        }
    }
}
