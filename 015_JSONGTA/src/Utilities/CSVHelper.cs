/*
 * Parses tab-separated text with a header line into a DataTable whose columns come from that
 * header, after removing a version line followed by a title line. ToDataTable chooses between two
 * parsers. When records begin with a double quote at the start of a line, a regex extracts records
 * that may span lines, and GetColum rejoins quoted fields that held tabs. Otherwise rows are split
 * on line breaks and placeholder tokens are turned into doubled quotes. Columns are added whenever
 * a row has more fields than the header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Text.RegularExpressions;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// CSV操作帮助器类。
    /// </summary>
    public class CSVHelper
    {
        //从路径转换
        public static DataTable ToDataTable2(string csvFilePath)
        {
            // Returns null when the file is missing or empty. The file is decoded as UTF-16
            // little-endian, and ReadWrite sharing lets it be read while another program has it
            // open.
            DataTable dt = null;
            if (File.Exists(csvFilePath))
            {
                using (FileStream fs = new FileStream(csvFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    StreamReader sReader = new StreamReader(fs, Encoding.GetEncoding("unicode"));
                    sReader.BaseStream.Seek(0, SeekOrigin.Begin);
                    //把文档读取到尾
                    string content = sReader.ReadToEnd();
                    if (!string.IsNullOrEmpty(content))
                    {                       
                        dt = ToDataTable(content);
                    }
                }
            }
            return dt;
        }

        //从CSV转换
        public static DataTable ToDataTable(string csv)
        {
            //正则表达式
            string[] columns = GetCsvHead(csv);
            // A match starts with a double quote right after a newline and runs up to the next
            // newline followed by a quote, or to the end of the text. Because of Singleline it can
            // cross line breaks. The header line has no newline before it, so it is not matched.
            Regex r = new Regex(@"(?<=\n)"".*?(?=\n""|[\r\n]*\z)", ((System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.Multiline)));
            DataTable dt = new DataTable();//定义数据表
            //定义表头
            for (int i = 0; i < columns.Length; i++)
            {
                // Duplicate header names make Columns.Add throw. An empty name is given a default
                // ColumnN name.
                dt.Columns.Add(columns[i]);
            }


            //正则解析匹配csv数据
            System.Text.RegularExpressions.MatchCollection c = r.Matches(csv);
            //OP导出csv
            if (c.Count != 0)
            {
                foreach (var item in c)
                {
                    //数据条内容
                    var content = item.ToString().Split('\t');
                    // Splitting on tabs breaks quoted fields that contain tabs. GetColum glues
                    // those pieces back together, so list can be shorter than content.
                    List<string> list = GetColum(content);
                    //长度超出表头自动扩展
                    if (dt.Columns.Count < content.Length)
                    {
                        // Columns are added for the raw piece count, which is never less than
                        // list.Count, so Rows.Add never gets more values than there are columns.
                        // For example, a 3-column header and a 5-piece row add two unnamed
                        // columns.
                        int value = content.Length - dt.Columns.Count;

                        for (int i = 0; i < value; i++)
                        {
                            dt.Columns.Add();
                        }
                    }

                    dt.Rows.Add(list.ToArray());
                }
            }
            else//非OP导出csv
            {



                // Version and title lines are removed the same way GetCsvHead removes them, so the
                // header it found lines up with rows.Skip(1).
                csv = Regex.Replace(csv, @"version.*?\ntitle.*?\n", "", RegexOptions.IgnoreCase);

                // The text is split on the platform newline first. A single resulting piece means
                // the text used bare \n, so it is split again on \n.
                string[] rows = Regex.Split(csv, Environment.NewLine);
                if (rows.Length == 1)
                {
                    rows = Regex.Split(csv, "\n");
                }
                // The first row is the header already used for the columns. Empty rows, including
                // the one after a trailing newline, are skipped.
                foreach (string row in rows.Skip(1))
                {
                    if (string.IsNullOrEmpty(row))
                    {
                        continue;
                    }
                    //数据条内容
                    var content = row.Split('\t');
                    //长度超出表头自动扩展
                    if (dt.Columns.Count < content.Length)
                    {
                        int value = content.Length - dt.Columns.Count;
                        for (int i = 0; i < value; i++)
                        {
                            dt.Columns.Add();
                        }
                    }
                    //将占位符还原成双引号
                    for (var ic = 0; ic < content.Length; ic++)
                    {
                        // Both placeholder tokens become a pair of double quotes, which is the
                        // escaped form of a quote in CSV text.
                        content[ic] = content[ic].Replace("@双引号@", "\"\"");
                        content[ic] = content[ic].Replace("@nnn@", "\"\"");
                    }
                    dt.Rows.Add(content);
                }



            }

            return dt;
        }

        //读取模版文件的表头
        private static string[] GetCsvHead(string content)
        {
            //去掉带 @version@title@ 的情况
            content = Regex.Replace(content, @"version.*?\ntitle.*?\n", "", RegexOptions.IgnoreCase);
            //内容开头一直到换行符的一段   
            Regex r = new Regex(@"^.*\n");
            // Without Multiline, ^ anchors at the start of the text and . stops at the newline, so
            // this is the first line. Text with no newline gives a single empty header name.
            return r.Match(content).Value.TrimEnd('\r', '\n').Split('\t');

        }
        //读取模版文件的表头
        public static string[] GetCsvHeadFromCsv(string filePath)
        {
            // This decodes with Encoding.Default, not the UTF-16 that ToDataTable2 uses, so the
            // two readers expect differently encoded files.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                StreamReader sReader = new StreamReader(fs, Encoding.Default);
                StreamReader sReaderCsv = new StreamReader(fs, Encoding.Default);
                sReaderCsv.BaseStream.Seek(0, SeekOrigin.Begin);
                //把文档读取到尾
                return GetCsvHead(sReaderCsv.ReadToEnd());
            }
        }

        //倒序
        private static string Reverse(string str)
        {
            // Builds the result by prepending each character, so "abc" gives "cba". The time grows
            // with the square of the length.
            string reversed = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                reversed = str[i] + reversed;
            }
            return reversed;
        }

        //将csv中的""替换成"
        private static string ReplaceQuote(string csvValue)
        {
            string replaceValue = csvValue;
            if (!string.IsNullOrEmpty(csvValue))
            {
                // A value wrapped in quotes loses the outer pair and has its doubled quotes
                // collapsed, so "a""b" with outer quotes becomes a"b. An unwrapped value only has
                // its doubled quotes collapsed.
                Match match = Regex.Match(csvValue, @"^""(.*?)""$");
                if (match.Success)
                {
                    replaceValue = match.Result("${1}").Replace(@"""""", @"""");
                }
                else
                {
                    replaceValue = replaceValue.Replace(@"""""", @"""");
                }
            }
            return replaceValue;
        }

        //以某个标志符结束的时候截取字符串
        private static List<string> GetColum(string[] list)
        {
            // Rebuilds fields from tab-split pieces. A piece that starts with a quote opens a
            // quoted field, and later pieces are joined onto it, without the tab, until one ends
            // in a single quote character.
            List<string> arr = new List<string>();
            string quotedField = "";
            bool inQuotedField = false;
            foreach (string content in list)
            {
                // 如果不是以引号开头 || 以引号开头但是无内容（2个"）（ 又或者标志位false表示不是截取）
                if (!content.StartsWith("\"") || content.Replace(" ", "") == "\"\"" )
                {
                    // Plain pieces and the empty pair "" are kept as they are only outside a
                    // quoted field. Inside one, they fall through and are appended.
                    if (!inQuotedField)
                    {
                        arr.Add(content);
                        continue;
                    }
                }
                //标志位开启时  不管怎么
                inQuotedField = true;
                if (inQuotedField)
                {
                    //前边会包含"  所以要加上
                    quotedField += content;
                }
                // Trace: the pieces a, "x, y", b give a, "xy", b, where the field keeps its quotes
                // and loses the tab. A piece like "abc" opens and closes at once. Pieces of three
                // characters or fewer skip the doubled-quote check, and a quoted field still open
                // at the end is not added.
                string secondLastChar;
                if (content.Length > 3)
                {
                    secondLastChar = content.Substring(content.Length - 2, 1);
                }
                else
                {
                    secondLastChar = string.Empty;
                }
                //引号结束 并且不是两个引号 
                if (content.EndsWith("\"") && secondLastChar != "\"")
                {
                    inQuotedField = false;
                    arr.Add(quotedField);
                    quotedField = "";
                }

            }

            return arr;

        }

    }



}
