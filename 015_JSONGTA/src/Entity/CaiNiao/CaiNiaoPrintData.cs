/*
 * Pairs one logistics number with an array of PrintTemplate entries, each carrying template data
 * and the URL of its template.
 */
namespace JSON.GTA.Entity.CaiNiao
{
    public class CaiNiaoPrintData
    {
        /// <summary>
        /// Stores both arguments as given; the array reference is kept rather than copied, and
        /// neither argument is checked for null.
        /// </summary>
        public CaiNiaoPrintData(string lpNumber, PrintTemplate[] printData)
        {
            this.LpNumber = lpNumber;
            this.PrintData = printData;
        }

        /// <summary>
        /// 物流单号
        /// </summary>
        public string LpNumber { get; set; }
        /// <summary>
        /// 打印模板
        /// </summary>
        public PrintTemplate[] PrintData { get; set; }
    }

    public class PrintTemplate
    {
        /// <summary>
        /// 模板数据
        /// </summary>
        public string PrintData { get; set; }

        /// <summary>
        /// 模板URL
        /// </summary>
        public string TemplateUrl { get; set; }
    }

}
