using System;

namespace JSON.GTA.Logistics.Winit
{
    /// <summary>
    /// The labels of the outbound orders: no file holds a Winit label request, so asking for them says so.
    /// </summary>
    public class PrintLabels
    {
        readonly string[] ids;

        public PrintLabels(string[] ids)
        {
            this.ids = ids;
        }

        public bool? ShowDialog()
        {
            throw new NotSupportedException(string.Format("万邑通插件中没有打印标签请求（{0}个出库单）", ids.Length));
        }
    }
}
