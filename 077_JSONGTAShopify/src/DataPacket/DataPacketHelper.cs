using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using JSON.GTA.Shopify.Entity;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace JSON.GTA.Shopify.DataPacket
{
    /// <summary>
    /// The packet's sheet (one row a product, the columns of Heads) and the files beside it: product images in img,
    /// detail images in imgDecription, long details in RelationFile.
    /// </summary>
    public class DataPacketHelper
    {
        private const string RelationMark = "关联文件:";
        private static readonly Regex ImgRegex = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        public static readonly string[] Heads = { "产品ID", "标题", "标签", "产品类型", "供应商", "集合ID", "集合名称", "产品图片", "规格类型", "规格选项", "变体", "详情" };

        public void GenerateHead(ISheet sheet)
        {
            var row = sheet.CreateRow(0);
            for (int i = 0; i < Heads.Length; i++)
                row.CreateCell(i).SetCellValue(Heads[i]);
        }

        public void InsertValue(ShopifyProduct p, IRow row, string images)
        {
            var values = new[]
            {
                p.ProductId?.ToString(), p.Subject, p.Tags, p.ProductType, p.Vendor, p.CollectId?.ToString(), p.CollectName, images,
                p.ProudctSpec == ProductSpecStatus.None ? "单规格" : "多规格",
                p.VariantOptions == null ? null : JsonConvert.SerializeObject(p.VariantOptions),
                p.Variants == null ? null : JsonConvert.SerializeObject(p.Variants),
                p.Detail
            };
            for (int i = 0; i < values.Length; i++)
                row.CreateCell(i).SetCellValue(values[i] ?? string.Empty);
        }

        /// <summary>
        /// Local image files are copied into targetPath under new names; the list keeps those names and the web addresses.
        /// </summary>
        public string GenreateProductImages(ShopifyImage[] images, string targetPath)
        {
            if (images == null)
                return string.Empty;
            return string.Join(",", images.Where(i => i != null && !string.IsNullOrWhiteSpace(i.ImageUrl))
                .Select(i => CopyLocal(i.ImageUrl, targetPath)).Where(n => n != null));
        }

        /// <summary>
        /// The detail's local images are copied into targetPath and named there by their new file name; pairs keeps each source's name.
        /// </summary>
        public string CopyDescriptionImage(string content, string targetPath, Dictionary<string, string> pairs)
        {
            if (string.IsNullOrWhiteSpace(content))
                return string.Empty;
            foreach (Match match in ImgRegex.Matches(content))
            {
                var uri = match.Groups[2].Value;
                if (string.IsNullOrEmpty(uri))
                    continue;
                string name;
                if (!pairs.TryGetValue(uri, out name))
                    pairs[uri] = name = CopyLocal(uri, targetPath);
                if (name == null)
                    content = content.Replace(match.Value, string.Empty);
                else if (name != uri)
                    content = content.Replace(uri, name);
            }
            return content;
        }

        /// <summary>
        /// A detail too long for a cell goes to a text file; the cell keeps the mark and the file's name.
        /// </summary>
        public string GenerateTxt(string content, string path, int id)
        {
            Directory.CreateDirectory(path);
            var fileName = Guid.NewGuid() + "-" + id + ".txt";
            File.WriteAllText(Path.Combine(path, fileName), content, Encoding.UTF8);
            return RelationMark + fileName;
        }

        /// <summary>
        /// The detail of a packet row: read back from its text file when marked, its packet images copied to imgPath.
        /// </summary>
        public string GetProductDescription(string content, string relationPath, string imgPath)
        {
            content = content.Trim();
            if (content.StartsWith(RelationMark))
                content = File.ReadAllText(Path.Combine(relationPath, content.Substring(RelationMark.Length)), Encoding.UTF8);
            var packetImages = Path.Combine(Path.GetDirectoryName(relationPath), "imgDecription");
            foreach (Match match in ImgRegex.Matches(content))
            {
                var name = match.Groups[2].Value;
                var file = Path.Combine(packetImages, name);
                if (!IsWeb(name) && File.Exists(file))
                    content = content.Replace(name, new Uri(CopyTo(file, imgPath)).AbsoluteUri);
            }
            return content;
        }

        /// <summary>
        /// The image list of a packet row: web addresses kept, packet file names resolved to the files in path.
        /// </summary>
        public string[] GeneratePhotoInfo(string content, string path)
        {
            var images = new List<string>();
            foreach (var item in (content ?? string.Empty).Split(new[] { ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var name = item.Trim();
                if (IsWeb(name))
                    images.Add(name);
                else if (File.Exists(Path.Combine(path, name)))
                    images.Add(new Uri(Path.Combine(path, name)).AbsoluteUri);
            }
            return images.ToArray();
        }

        /// <summary>
        /// The sheet's rows under its header as a table of the columns of Heads; a missing column stops the import.
        /// </summary>
        public DataTable GenerateDataFromExcel(HSSFWorkbook workbook)
        {
            var sheet = workbook.GetSheetAt(0);
            var names = sheet.GetRow(0).Cells.Select(c => c.ToString().Trim()).ToList();
            var table = new DataTable("importTable");
            var indexes = new int[Heads.Length];
            for (int i = 0; i < Heads.Length; i++)
            {
                indexes[i] = names.IndexOf(Heads[i]);
                if (indexes[i] < 0)
                    throw new Exception(string.Format("没找到“{0}”列", Heads[i]));
                table.Columns.Add(Heads[i], typeof(string));
            }
            for (int r = 1; r <= sheet.LastRowNum; r++)
            {
                var row = sheet.GetRow(r);
                if (row == null)
                    continue;
                table.Rows.Add(indexes.Select(i => (object)(row.GetCell(i)?.ToString() ?? string.Empty)).ToArray());
            }
            return table;
        }

        private static bool IsWeb(string uri)
        {
            return uri.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || uri.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A web address as it is; a local file copied into targetPath, its new name; null for a missing file.
        /// </summary>
        private static string CopyLocal(string uri, string targetPath)
        {
            if (IsWeb(uri))
                return uri;
            Uri parsed;
            var file = Uri.TryCreate(uri, UriKind.Absolute, out parsed) && parsed.IsFile ? parsed.LocalPath : uri;
            return File.Exists(file) ? Path.GetFileName(CopyTo(file, targetPath)) : null;
        }

        private static string CopyTo(string file, string folder)
        {
            Directory.CreateDirectory(folder);
            var target = Path.Combine(folder, Guid.NewGuid() + Path.GetExtension(file));
            File.Copy(file, target);
            return target;
        }
    }
}
