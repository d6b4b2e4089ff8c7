/*
 * Creates, saves and opens Excel workbooks with NPOI, using HSSF for the older .xls format and
 * XSSF for .xlsx.
 */
using System;
using NPOI.HSSF.UserModel;
using NPOI.HPSF;
using System.IO;
using NPOI.XSSF.UserModel;


namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Excel操作助手类。
    /// </summary>
    public class ExcelHelper
    {

        /// <summary>
        /// 初始化workbook实例对象。
        /// </summary>     
        /// <param name="hssfworkbook">Excel实体类。</param>
        public static HSSFWorkbook InitializeWorkbook(HSSFWorkbook hssfworkbook)
        {
            // The passed workbook is replaced, so callers must use the returned instance. The new
            // workbook gets empty document summary and summary property sets.
            hssfworkbook = new HSSFWorkbook();
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            hssfworkbook.DocumentSummaryInformation = dsi;
            SummaryInformation si = PropertySetFactory.CreateSummaryInformation();
            hssfworkbook.SummaryInformation = si;
            return hssfworkbook;
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        public static void WriteToFile(HSSFWorkbook hssfworkbook, string path)
        {
            //写入 
            FileStream file = new FileStream(path, FileMode.Create);
            // FileMode.Create overwrites any existing file. The stream is closed once the whole
            // workbook has been written.
            hssfworkbook.Write(file);
            file.Close();
        }

        /// <summary>
        /// 读取指定路径的excel文件。
        /// </summary>
        /// <param name="path">Excel的路径</param>
        public static HSSFWorkbook ReadTemplateWorkbook(string path)
        {
            try
            {
                // ReadWrite sharing allows reading a file that another program still has open. Any
                // read or format error is rethrown with a prefixed text, and only the original
                // message is carried over.
                using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return new HSSFWorkbook(file);
                }
            }
            catch (Exception e)
            {
                throw new Exception("模版不支持导入\r\n" + e.Message);
            }
        }

        /// <summary>
        /// 读取指定路径的excel文件。
        /// </summary>
        /// <param name="path">Excel的路径</param>
        public static XSSFWorkbook ReadTemplateWorkbookTall(string path)
        {

            // Errors propagate as NPOI throws them, unlike the .xls reader, which rewraps them.
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new XSSFWorkbook(file);
            }

        }
    }
}
