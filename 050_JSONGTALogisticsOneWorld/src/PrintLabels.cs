/*
 * Shows how many parcels will be printed. On accept it writes the labels for the ids as one PDF in
 * the temporary folder and opens it. A failure in fetching, writing or opening is shown as a
 * message and keeps the window open.
 */
using System;
using System.IO;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.OneWorld
{
    /// <summary>
    /// Fetches the parcels' labels as one PDF, saves it in the temporary folder and opens it.
    /// </summary>
    public class PrintLabels : InputWindowBase
    {
        readonly string[] _ids;

        public PrintLabels(string[] ids)
            : base("打印标签")
        {
            _ids = ids;
            Panel.Children.Add(new TextBlock { Text = string.Format("共{0}个包裹", ids.Length) });
            AddButtons();
        }

        protected override bool Accept()
        {
            try
            {
                // The name carries the local time to the second, so two prints within one second
                // write the same file.
                var file = Path.Combine(Path.GetTempPath(), "OneWorld_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf");
                File.WriteAllBytes(file, Helper.GetLabels(_ids));
                LogisticsClientHelper.OpenFile(file);
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
                return false;
            }
        }
    }
}
