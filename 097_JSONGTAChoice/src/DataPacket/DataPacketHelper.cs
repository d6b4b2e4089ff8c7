/*
 * Moves product data between in-memory entities and a packet made of an .xls sheet with 18 fixed
 * columns, UTF-8 side text files and image folders. When writing, local images are copied under
 * new GUID file names, SKU prices become hand-built JSON, system attributes become
 * semicolon-separated lines, and long text can be stored as a "关联文件:<name>" reference to a text
 * file. When reading, the sheet becomes a DataTable of strings, references are resolved inside a
 * given folder, the JSON and attribute lines are parsed back, and relative image names are
 * resolved against the packet folders. Image copying passes one dictionary down each chain so a
 * file is not copied twice in one conversion.
 */
using GTA.Collect.Model;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;

namespace JSON.GTA.Choice.DataPacket
{
    /// <summary>
    /// Holds no fields, so every method works only on its arguments and the file system, and one
    /// instance can be reused for any number of calls.
    /// </summary>
    public class DataPacketHelper
    {
        /// <summary>
        /// Runs each detail through productDetailConvert with the shared pairs dictionary and
        /// returns a new list. When productDetails fails the IsEmptyAndGreaterThanZero check, the
        /// result is an empty list rather than null.
        /// </summary>
        private List<ProductDetailNew> GetDetails(string directoryImg, bool IsImportPacket, string filePath, string imgPath, Dictionary<string, string> pairs, List<ProductDetailNew> productDetails)
        {
            List<ProductDetailNew> webDetail = new List<ProductDetailNew>();
            if (productDetails.IsEmptyAndGreaterThanZero())
            {
                foreach (var f in productDetails)
                {
                    webDetail.Add(productDetailConvert(f, directoryImg, IsImportPacket, filePath, imgPath, pairs));
                }
            }
            return webDetail;
        }


        /// <summary>
        /// Rewrites the image references of one detail according to its runtime type and returns
        /// the same instance, changed in place. The type tests run in the order shown and the first
        /// match wins; null and any other type come back untouched. Image-list details go through
        /// Images. HTML details go through the pairs overload of CopyDescriptionImage when
        /// IsImportPacket is false, or through GetProductDescription when it is true.
        /// </summary>
        private ProductDetailNew productDetailConvert(ProductDetailNew productDetail, string directoryImg, bool IsImportPacket, string filePath, string imgPath, Dictionary<string, string> pairs)
        {
            if (productDetail != null)
            {

                if (productDetail is ProductDetailNewFroTextImage)
                {
                    ProductDetailNewFroTextImage productDetailForTextImage = productDetail as ProductDetailNewFroTextImage;

                    // An empty or missing image array is left as it is, so Images is never called
                    // with it.
                    if (productDetailForTextImage.Images.IsEmptyAndGreaterThanZero())
                    {
                        productDetailForTextImage.Images = Images(productDetailForTextImage.Images, directoryImg, IsImportPacket, filePath, imgPath, pairs);
                    }
                    return productDetailForTextImage;
                }
                if (productDetail is ProductDetailNewForImge)
                {
                    ProductDetailNewForImge productDetailNewForImge = productDetail as ProductDetailNewForImge;

                    if (productDetailNewForImge.Images.IsEmptyAndGreaterThanZero())
                    {
                        productDetailNewForImge.Images = Images(productDetailNewForImge.Images, directoryImg, IsImportPacket, filePath, imgPath, pairs);
                    }
                    return productDetailNewForImge;
                }
                if (productDetail is ProductDetailNewForHtml)
                {
                    ProductDetailNewForHtml productDetailNewForHtml = productDetail as ProductDetailNewForHtml;
                    if (!IsImportPacket)
                    {
                        productDetailNewForHtml.Contents = CopyDescriptionImage(productDetailNewForHtml.Contents, directoryImg, pairs);
                    }
                    else
                    {
                        // On this path Contents may be a "关联文件:" reference, which
                        // GetProductDescription replaces with the referenced file's text before
                        // repointing image paths; the pairs dictionary is not used here.
                        productDetailNewForHtml.Contents = GetProductDescription(productDetailNewForHtml.Contents, filePath, imgPath);
                    }
                    return productDetailNewForHtml;
                }

            }
            return productDetail;
        }
        /// <summary>
        /// 
        /// 关联文件:RelationFile\xxxx-xxxx-xxx-xxx\xxx.txt
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filePath">xx\PacketTemporary\xxx\RelationFile</param>
        /// <param name="imgPath"></param>
        /// <returns></returns>
        public string GetProductDescription(string content, string filePath, string imgPath)
        {
            // Resolves a stored description back to HTML on the import path. A trimmed content of
            // the form "关联文件:name.txt" is replaced by the text of that file under filePath, and
            // the img tags are then repointed to the packet's image folder. Any exception on the
            // way, such as a reference that CombineWithinFolder rejects or a missing file, makes
            // the whole method return an empty string.
            string relationFile = "";
            try
            {
                if (!string.IsNullOrEmpty(content))
                {
                    content = content.Trim();
                    // Length > 4 guarantees Substring(5) has a valid start; it skips the four
                    // marker characters and the separator GenerateTxt writes after them, so
                    // "关联文件:a-3.txt" yields "a-3.txt".
                    if (content.Length > 4 && content.Substring(0, 4) == "关联文件")
                    {
                        relationFile = content.Substring(5);
                        // The path goes through CombineWithinFolder, so a name with "..\" or a
                        // rooted path that ends up outside filePath throws and ends in the catch.
                        using (StreamReader objReader = new StreamReader(CombineWithinFolder(filePath, relationFile), Encoding.UTF8))
                        {
                            content = objReader.ReadToEnd();
                        }
                    }
                }
                new Regex(@"(?<=\\)\w{8}-(\w{4}-){3}\w{12}(?=\\RelationFile)", RegexOptions.Singleline | RegexOptions.IgnoreCase);

                // The image folder is derived from the text folder by name:
                // "xx\PacketTemporary\p1\RelationFile" becomes
                // "xx\PacketTemporary\p1\imgDecription". Every occurrence of "RelationFile" in the
                // path is replaced, not only the last segment.
                string targetPath = filePath.Replace("RelationFile", "imgDecription");
                // Argument order matters: imgPath is the folder this call creates if it is absent,
                // while targetPath is the folder whose files the img tags are pointed at.
                content = CopyDescriptionImage(content, imgPath, targetPath);
                return content;


            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// 复制图片
        /// </summary>
        /// <param name="content"></param>
        /// <param name="targetPath"></param>
        /// <param name="imgDesc"></param>
        /// <returns></returns>
        public string CopyDescriptionImage(string content, string targetPath, string imgDesc)
        {
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            Regex Remote = new Regex("^https?://", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // Group 2 captures the src value whatever the quote, and the backreference \1 ends it
            // with the same quote it opened with; Singleline lets a tag span several lines.
            Regex ImgRegex = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            // Matches are taken from the content before any replacement, so later edits to content
            // do not change which tags are visited.
            foreach (Match match in ImgRegex.Matches(content))
            {
                try
                {
                    var uri = match.Groups[2].Value;
                    if (!Remote.IsMatch(uri))
                    {
                        // A src with no directory part gives an empty directory name, which makes
                        // Replace throw; the empty catch below then leaves that tag unchanged and
                        // moves on to the next match.
                        string fileName = uri.Replace(Path.GetDirectoryName(uri), imgDesc);
                        if (File.Exists(fileName))
                        {
                            content = content.Replace(uri, fileName);
                        }
                        else
                        {
                            content = content.Replace(match.Value, "");
                        }
                    }
                }
                catch
                {
                }

            }

            return content;
        }

        /// <summary>
        /// 复制图片
        /// </summary>
        /// <param name="content"></param>
        /// <param name="targetPath"></param>
        /// <param name="pairs"></param>
        /// <returns></returns>
        public string CopyDescriptionImage(string content, string targetPath, Dictionary<string, string> pairs)
        {
            // Copy-based variant: every non-empty src goes through MovePic, which copies local
            // files into targetPath and returns the path to use instead. Blank content returns an
            // empty string before the folder is touched.
            if (string.IsNullOrWhiteSpace(content))
            {
                return string.Empty;
            }
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            Regex Remote = new Regex("^http://", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Regex ImgRegex = new Regex(@"<img.*?src=(['""])(.*?)\1.*?>", RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase);

            foreach (Match match in ImgRegex.Matches(content))
            {
                string uri = match.Groups[2].Value;
                if (!string.IsNullOrEmpty(uri))
                {
                    // MovePic returns the src unchanged for non-file URIs, the copied path for
                    // existing local files, and an empty string for missing files or values it
                    // cannot parse as a URI, such as relative paths. In that last case the src
                    // text is removed from content and the tag is left with an empty src.
                    string fileName = MovePic(uri, targetPath, pairs);
                    content = content.Replace(uri, fileName);
                }
            }
            return content;
        }
        /// <summary>
        /// 复制图片
        /// </summary>
        /// <param name="Imagess"></param>
        /// <param name="directoryImg"></param>
        /// <param name="IsImportPacket"></param>
        /// <param name="filePath">xx\PacketTemporary\xxx</param>
        /// <returns></returns>
        public MobileDetailForImageItem[] Images(MobileDetailForImageItem[] Imagess, string directoryImg, bool IsImportPacket, string filePath, string imgPath, Dictionary<string, string> pairs)
        {
            // Rewrites ImgUrl of each item in place and returns the same array. Without
            // IsImportPacket the URL is copied straight into directoryImg; with it, ImagesConverts
            // first turns the stored name into a path under filePath, and MovePic then copies that
            // file into imgPath. Because pairs is shared, the same image content is copied once
            // across all items and details of one conversion.
            foreach (MobileDetailForImageItem f in Imagess)
            {
                if (!IsImportPacket)
                {
                    f.ImgUrl = MovePic(f.ImgUrl, directoryImg, pairs);
                }
                else
                {
                    //xx\PacketTemporary\xxx\图片文件名 返回可用路径
                    f.ImgUrl = MovePic(ImagesConverts(f.ImgUrl, filePath), imgPath, pairs);
                }
            }
            return Imagess;
        }

        /// <summary>
        /// 取出文件名并放入RelationFile路径下
        /// </summary>
        /// <param name="url"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private string ImagesConverts(string url, string path)
        {
            //xx\PacketTemporary\xxx\图片文件名

            if (!url.Contains("http"))
            {
                // For a value not containing "http", takes the first backslash-free run that
                // contains a dot and places it under path, so "C:\pics\a.jpg" with path "D:\pkt"
                // gives "D:\pkt\a.jpg". Values containing "http", or with no such run, are
                // returned unchanged.
                Regex Remote = new Regex(@"[^\\]+\.[^\\]+");
                if (Remote.IsMatch(url))
                {
                    return Path.Combine(path, Remote.Match(url).Groups[0].Value);
                }

            }
            return url;

        }
        /// <summary>
        /// 复制图片
        /// </summary>
        /// <param name="imageUri"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public string MovePic(string imageUri, string targetPath, Dictionary<string, string> pairs)
        {
            // Copies a local image into targetPath once per distinct content. A file URI whose
            // file exists is hashed with MD5. If pairs already holds that hash, the earlier copy's
            // path is returned; otherwise the file is copied under a new name, recorded under the
            // hash, and its full path is returned. Non-file URIs are returned as given.
            if (!string.IsNullOrWhiteSpace(imageUri))
            {
                try
                {
                    Uri uri = new Uri(imageUri);
                    if (uri.IsFile)
                    {
                        if (File.Exists(uri.LocalPath))
                        {
                            string md5 = JSON.GTA.Utilities.ImageUtility.GetMD5HashFromFile(uri.LocalPath);
                            string outImgPath;
                            // A hit means identical content was already copied in this conversion,
                            // even from a different source name, so the earlier copy is reused.
                            if (pairs.TryGetValue(md5, out outImgPath))
                            {
                                return outImgPath;
                            }
                            else
                            {
                                // For "C:\x\a.PNG" the copy becomes targetPath\<guid>.PNG; the
                                // GUID keeps different files with the same name from colliding in
                                // one folder.
                                string fileName = Guid.NewGuid().ToString() + Path.GetExtension(uri.LocalPath);
                                string targetFilePath = targetPath + "\\" + fileName;
                                File.Copy(uri.LocalPath, targetFilePath);
                                // The hash is recorded only after a successful copy; a failed copy
                                // goes to the catch and leaves no entry, so a later call tries
                                // again.
                                pairs.Add(md5, targetFilePath);
                                return targetFilePath;
                            }
                        }
                    }
                    else
                    {
                        return imageUri;
                    }
                }
                catch
                {
                }
            }
            // Reached for blank input, a file URI whose file is missing, or any exception, such as
            // a relative path the Uri constructor rejects or a failed copy; callers store this
            // empty string as the new reference.
            return string.Empty;
        }

        /// <summary>
        /// Entry point for the detail image rewrite. It builds new DeTailLocale objects carrying
        /// the same LocaleType and converted WebDetail and MobileDetail lists. The detail objects
        /// inside them are the originals changed in place by productDetailConvert, so the input
        /// locales see the new image paths too. filePath and imgPath are only used when
        /// IsImportPacket is true.
        /// </summary>
        public ReadOnlyCollection<DeTailLocale> ImagesDetailSourceListConvert(ReadOnlyCollection<DeTailLocale> deTailLocales, string directoryImg, bool IsImportPacket = false, string filePath = null, string imgPath = null)
        {

            //key为图片md5码 文件名
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            // The pairs dictionary above is shared by every locale and both of its detail lists,
            // so an image repeated anywhere in the collection is copied once. When the check
            // fails, the input collection itself is returned.
            if (deTailLocales.IsEmptyAndGreaterThanZero())
            {
                List<DeTailLocale> deTailLocales2 = new List<DeTailLocale>();
                foreach (var g in deTailLocales)
                {
                    DeTailLocale deTailLocale = new DeTailLocale();
                    deTailLocale.LocaleType = g.LocaleType;
                    deTailLocale.WebDetail = GetDetails(directoryImg, IsImportPacket, filePath, imgPath, pairs, g.WebDetail);
                    deTailLocale.MobileDetail = GetDetails(directoryImg, IsImportPacket, filePath, imgPath, pairs, g.MobileDetail);
                    deTailLocales2.Add(deTailLocale);
                }
                return new ReadOnlyCollection<DeTailLocale>(deTailLocales2);
            }
            return deTailLocales;
        }



        /// <summary>
        /// 生成价格信息字段
        /// </summary>
        /// <param name="product"></param>
        /// <param name="directoryImg"></param>
        /// <returns></returns>
        public string GenreatePriceValue(ChoiceProductInfo product, string directoryImg)
        {
            // Builds JSON text by hand in the form {"skuArray": [ {...},\r\n{...} ]}, one object
            // per non-null SKU, in the shape GenerateSkus reads back. Each object holds 供货价, an
            // optional 属性 map from attribute id to value id or "valueId#custom text", optional
            // 大图<attrId> and 套图<attrId> image entries, the package weight and dimensions, and 商家编码
            // last. Only the SKU code is JSON-escaped; other values are written with String.Format
            // as they are.
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"skuArray\": [");
            IList<ChoiceProductSkuPrice>  productSkuPrice = new List<ChoiceProductSkuPrice>();
            if (product.SkuPriceList != null)
            {
                if (product.SkuPriceList.Count > 0)
                {
                    productSkuPrice = product.SkuPriceList;
                }
            }
            // Every pair written with this format ends in a comma, so each object has to close
            // with the 商家编码 pair, which is written without one.
            string pairFormat = "\"{0}\":\"{1}\",";
            bool isFirst = true;

            // Here the key is the source local path, not an MD5 as in MovePic, and the value is
            // the bare copied file name, or an empty string after a missing or failed copy, so
            // each path is tried only once per call.
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (ChoiceProductSkuPrice item in productSkuPrice)
            {
                if (item != null)
                {
                    // isFirst puts the ",\r\n" separator only between objects and never before the
                    // first one.
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        sb.Append(",\r\n");
                    }
                    sb.Append("{");
                    sb.Append(String.Format(pairFormat, "供货价", item.SupplyPrice));
                    if (item.SkuPropertyList.Count > 0)
                    {
                        sb.Append("\"属性\":{");
                        string img = string.Empty;
                        string imgs = string.Empty;
                        foreach (var prtyValue in item.SkuPropertyList)
                        {
                            if (prtyValue != null)
                            {
                                if (!string.IsNullOrWhiteSpace(prtyValue.CustomAttrValue))
                                {
                                    // For AttrId 14, value id 771 and custom text "Navy" this
                                    // writes "14":"771#Navy", which GenerateSkus splits on '#'.
                                    sb.Append(String.Format(pairFormat, prtyValue.AttrId, prtyValue.AttrValueId.ToString() + "#" + prtyValue.CustomAttrValue));
                                }
                                else
                                {
                                    sb.Append(String.Format(pairFormat, prtyValue.AttrId, prtyValue.AttrValueId));
                                }
                                // A local custom image is copied into directoryImg and only its
                                // new file name is written, giving "大图14":"<guid>.jpg",; a
                                // non-file URI is written as given. GenerateSkus later resolves
                                // bare names against its own path argument.
                                if (prtyValue.CustomImage != null)
                                {
                                    Uri uri = new Uri(prtyValue.CustomImage.ImageUri);
                                    if (uri.IsFile)
                                    {
                                        string fileName;
                                        if (!pairs.TryGetValue(uri.LocalPath, out fileName))
                                        {
                                            try
                                            {
                                                if (File.Exists(uri.LocalPath))
                                                {
                                                    fileName = Guid.NewGuid().ToString() + Path.GetExtension(uri.LocalPath);
                                                    File.Copy(uri.LocalPath, Path.Combine(directoryImg, fileName));
                                                }
                                                else
                                                {
                                                    fileName = String.Empty;
                                                }
                                            }
                                            catch
                                            {
                                                fileName = String.Empty;
                                            }
                                            pairs[uri.LocalPath] = fileName;
                                        }
                                        if (!String.IsNullOrWhiteSpace(fileName))
                                        {
                                            img += String.Format(pairFormat, "大图" + prtyValue.AttrId.ToString(), fileName);
                                        }
                                    }
                                    else
                                        img += String.Format(pairFormat, "大图" + prtyValue.AttrId.ToString(), prtyValue.CustomImage.ImageUri);
                                }
                                // Image-set entries are joined as ",a,b": setImgs starts empty, so
                                // the text begins with a comma, which GenerateSkus drops with
                                // RemoveEmptyEntries. Local files that are missing or fail to copy
                                // add nothing.
                                if (prtyValue.SkuImages.IsEmptyAndGreaterThanZero())
                                {
                                    string setImgs = String.Empty;
                                    foreach (var iteSkuImages in prtyValue.SkuImages)
                                    {
                                        Uri uri = new Uri(iteSkuImages.ImageUri);
                                        string fileName;
                                        if (uri.IsFile)
                                        {
                                            if (!pairs.TryGetValue(uri.LocalPath, out fileName))
                                            {
                                                try
                                                {
                                                    if (File.Exists(uri.LocalPath))
                                                    {
                                                        fileName = Guid.NewGuid().ToString() + Path.GetExtension(uri.LocalPath);
                                                        File.Copy(uri.LocalPath, Path.Combine(directoryImg, fileName));
                                                    }
                                                    else
                                                    {
                                                        fileName = String.Empty;
                                                    }
                                                }
                                                catch
                                                {
                                                    fileName = String.Empty;
                                                }
                                                pairs[uri.LocalPath] = fileName;
                                            }
                                            if (!String.IsNullOrWhiteSpace(fileName))
                                            {
                                                setImgs = String.Format("{0},{1}", setImgs, fileName);
                                            }
                                        }
                                        else
                                        {
                                            setImgs = String.Format("{0},{1}", setImgs, iteSkuImages.ImageUri);
                                        }

                                    }
                                    imgs += String.Format(pairFormat, "套图" + prtyValue.AttrId.ToString(), setImgs);
                                }

                            }
                        }
                        // Drops the trailing comma of the last 属性 pair before closing the map. The
                        // image pairs are appended after the map, so they sit at SKU level, where
                        // GenerateSkus looks them up.
                        sb = sb.Remove(sb.Length - 1, 1);
                        sb.Append("},");
                        sb.Append(img);
                        sb.Append(imgs);
                    }
                    // Weight and dimensions go in as quoted strings; GenerateSkus parses them back
                    // with double.Parse.
                    sb.Append(String.Format(pairFormat, "重量", item.PackagWeight));
                    sb.Append(String.Format(pairFormat, "体积长", item.PackageLength));
                    sb.Append(String.Format(pairFormat, "体积宽", item.PackageWidth));
                    sb.Append(String.Format(pairFormat, "体积高", item.PackageHeight));
                    // The SKU code is free text, so it is escaped with JavaScriptStringEncode;
                    // writing it without a trailing comma closes the object's pair list.
                    sb.Append(String.Format("\"{0}\":\"{1}\"", "商家编码", HttpUtility.JavaScriptStringEncode(item.SkuCode)));
                    sb.Append("}");
                }
            }
            sb.Append("]");
            sb.Append("}");

            return sb.ToString();
        }
        /// <summary>
        /// Writes content to a new UTF-8 file named "&lt;guid&gt;-&lt;id&gt;.txt" in path, creating
        /// the folder if needed, and returns the reference "关联文件:&lt;name&gt;" that
        /// GetProductDescription and GetProductSkus resolve by skipping five characters. WriteLine
        /// adds a line break after the content. Any I/O failure returns an empty string instead of
        /// a reference.
        /// </summary>
        public string GenerateTxt(string content, string path, int id)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string fileName = string.Format("{0}-{1}.txt", Guid.NewGuid().ToString(), id);
                string textFilePath = path + @"\" + fileName;
                // The FileStream only creates an empty file; the StreamWriter then reopens it with
                // append set to false and writes the text.
                FileStream fileStream = new FileStream(textFilePath, FileMode.Create);
                fileStream.Close();
                StreamWriter sw = new StreamWriter(textFilePath, false, Encoding.UTF8);
                sw.WriteLine(content);
                sw.Close();
                return "关联文件:" + fileName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 生成系统属性字段
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public string GenerateSysAttr(ReadOnlyCollection<AliProductProperty> list)
        {
            // Writes one line per non-null property with eight semicolon-separated fields: empty,
            // AttrId, empty, AttrValueId, AttrValue, AttrValueUnit, AttrValueEnd, AttrValueStart.
            // Id 10, value id 200, value "red" and an empty unit and range give ";10;;200;red;;;"
            // followed by "\n". GenerateSystem reads fields 1, 3, 4 and 5 back. A null list or any
            // exception gives an empty string.
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (var item in list)
                {
                    if (item != null)
                    {
                        sb.Append(string.Empty);
                        sb.Append(";");
                        sb.Append(item.AttrId);
                        sb.Append(";");
                        sb.Append(string.Empty);
                        sb.Append(";");
                        sb.Append(item.AttrValueId);
                        sb.Append(";");
                        sb.Append(item.AttrValue);
                        sb.Append(";");
                        sb.Append(item.AttrValueUnit);
                        sb.Append(";");
                        sb.Append(item.AttrValueEnd);
                        sb.Append(";");
                        sb.Append(item.AttrValueStart);
                        sb.Append("\n");
                    }
                }
                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 生成素材图片字段
        /// </summary>
        /// <param name="productImages"></param>
        /// <param name="targetPath"></param>
        /// <returns></returns>
        public string GenreateProductImages(AliProductImage[] productImages, string targetPath)
        {
            if (productImages == null || productImages.Length == 0)
            {
                return string.Empty;
            }
            List<string> imageNames = new List<string>();
            foreach (AliProductImage image in productImages)
            {
                if (image != null)
                {
                    Uri uri = new Uri(image.ImageUri);
                    if (uri.IsFile)
                    {
                        try
                        {
                            string fileName = Guid.NewGuid().ToString() + Path.GetExtension(uri.LocalPath);

                            string targetFilePath = targetPath + "\\" + fileName;
                            if (File.Exists(uri.LocalPath))
                            {
                                File.Copy(uri.LocalPath, targetFilePath);
                                imageNames.Add(fileName);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        imageNames.Add(image.ImageUri);
                    }
                }
                else
                    continue;
            }
            return string.Join(",", imageNames);
        }
        //转换为绝对路径
        public string ImageConvert(string item, string targetPath)
        {
            // The trimmed value is first passed through the CompletionUri extension. If the result
            // parses as an absolute URI, or if targetPath holds no file with that name, the
            // original untrimmed item is returned; otherwise the combined path under targetPath
            // is. Blank input is also returned as given.
            if (!string.IsNullOrWhiteSpace(item))
            {
                string trimmed = item.Trim();
                Uri uri = null;
                if (!Uri.TryCreate(trimmed.CompletionUri(), UriKind.Absolute, out uri))
                {
                    string path = Path.Combine(targetPath, trimmed);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
            }

            return item;
        }
        /// <summary>
        /// Single-image form of the copy in GenreateProductImages: a file URI whose file exists is
        /// copied into targetPath under a new GUID name and the bare name is returned. Non-file
        /// URIs, missing files, failed copies and blank input all return imageUri unchanged.
        /// </summary>
        public string Image(string imageUri, string targetPath)
        {
            if (!string.IsNullOrWhiteSpace(imageUri))
            {
                Uri uri = new Uri(imageUri);
                if (uri.IsFile)
                {
                    try
                    {
                        string fileName = Guid.NewGuid().ToString() + Path.GetExtension(uri.LocalPath);

                        string targetFilePath = targetPath + "\\" + fileName;
                        if (File.Exists(uri.LocalPath))
                        {
                            File.Copy(uri.LocalPath, targetFilePath);
                            return fileName;
                        }
                    }
                    catch
                    {
                    }
                }
            }

            return imageUri;
        }

        /// <summary>
        /// 生成excel表头行
        /// </summary>
        /// <param name="sheet"></param>
        public void GenerateHead(ISheet sheet)
        {
            // Writes the GetExcelHead names into row 0, one per cell starting at column 0, so
            // header positions match the indices InsertValue writes to.
            List<string> columns = GetExcelHead();
            IRow headerRow = sheet.CreateRow(0);
            int index = 0;
            foreach (var column in columns)
            {
                headerRow.CreateCell(index).SetCellValue(column);
                index++;
            }

        }
        /// <summary>
        /// 获取excel的表头
        /// </summary>
        /// <returns></returns>
        public List<string> GetExcelHead()
        {
            // The 18 column names in a fixed order, from 产品ID at position 0 to 营销图 at 17.
            // InsertValue writes cells 0 to 17 in this order and GenerateDataFromExcel maps cells
            // to these names by position, so a column added, removed or moved here has to be
            // matched in both.
            return new List<string>() { "产品ID", "产品标题", "备货类型", "最小计量单位", "销售方式", "每包数量", "特殊商品类型", "商品图片", "产品类目", "欧盟责任人", "尺码表", "车型库", "资质信息", "系统属性",
                    "自定义属性", "价格信息", "详情描述", "营销图"  };
        }
        /// <summary>
        /// 插入数值
        /// </summary>
        /// <param name="product"></param>
        /// <param name="row"></param>
        /// <param name="mainImageString"></param>
        /// <param name="qualificationStruct"></param>
        /// <param name="propertyList"></param>
        /// <param name="skuString"></param>
        /// <param name="detail"></param>
        /// <param name="marketImageList"></param>
        public void InsertValue(ChoiceProductInfo product, IRow row, string mainImageString, string qualificationStruct, string propertyList,
            string skuString, string detail, string marketImageList)
        {
            // Fills cells 0 to 17 of row in GetExcelHead order. A missing ProductId is written as
            // "0"; list-valued fields are serialized with the ToJsonData extension, and the image,
            // qualification, property, SKU, detail and marketing image columns take strings the
            // caller has already built.
            row.CreateCell(0).SetCellValue(!product.ProductId.HasValue ? "0" : product.ProductId.ToString());//产品ID
            row.CreateCell(1).SetCellValue(product.SubjectList.ToJsonData());
            row.CreateCell(2).SetCellValue(product.ProductType.ToString());
            row.CreateCell(3).SetCellValue(product.UnitID);
            row.CreateCell(4).SetCellValue(product.PackageType);
            row.CreateCell(5).SetCellValue(product.LotNum);
            row.CreateCell(6).SetCellValue(product.SpecialProductTypeList.ToJsonData());
            row.CreateCell(7).SetCellValue(mainImageString);
            row.CreateCell(8).SetCellValue(product.CategoryId);
            row.CreateCell(9).SetCellValue(product.MsrEuId);
            row.CreateCell(10).SetCellValue(product.SizeChartId);
            row.CreateCell(11).SetCellValue(product.CarCascadeDatas.ToJsonData());
            row.CreateCell(12).SetCellValue(qualificationStruct);
            row.CreateCell(13).SetCellValue(propertyList);
            row.CreateCell(14).SetCellValue(product.CustomPropertyList.ToJsonData());
            row.CreateCell(15).SetCellValue(skuString);
            row.CreateCell(16).SetCellValue(detail);
            row.CreateCell(17).SetCellValue(marketImageList);
        }

        /// <summary>
        /// 获取产品skus
        /// </summary>
        /// <param name="content"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string GetProductSkus(string content, string filePath)
        {
            // Same reference handling as the first half of GetProductDescription, without the
            // image step: a trimmed "关联文件:name" value is replaced by that file's text from inside
            // filePath, any other value comes back trimmed, null or empty input comes back as
            // given, and any failure gives an empty string.
            string relationFile = "";
            try
            {
                if (!string.IsNullOrEmpty(content))
                {
                    content = content.Trim();
                    if (content.Length > 4 && content.Substring(0, 4) == "关联文件")
                    {
                        relationFile = content.Substring(5);
                        using (StreamReader objReader = new StreamReader(CombineWithinFolder(filePath, relationFile), Encoding.UTF8))
                        {
                            content = objReader.ReadToEnd();
                        }
                    }
                }
                return content;


            }
            catch
            {
                return string.Empty;
            }

        }
        /// <summary>
        /// 生成skus
        /// 包含属性，价格，图片
        /// </summary>
        /// <param name="content"></param>
        /// <param name="product"></param>
        /// <param name="shop"></param>
        public void GenerateSkus(string content, ChoiceProductInfo product, OnlineShop shop, string path)
        {
            // Parses SKU JSON in the shape GenreatePriceValue writes and sets
            // product.SkuPropertyList and SkuPriceList. Both are assigned only after every SKU has
            // been parsed, so any exception, such as bad JSON or a non-numeric id or price, leaves
            // product unchanged and is swallowed by the catch.
            try
            {
                object[] jsonLists = GetJsonList(content);
                // Finallist holds one property object per distinct pair of attribute id and value
                // id across all SKUs; SKUs that use the same pair share that instance.
                List<AliProductSkuProperty> Finallist = new List<AliProductSkuProperty>();
                List<ChoiceProductSkuPrice> skuprice = new List<ChoiceProductSkuPrice>();
                foreach (var jsonList in jsonLists)
                {
                    Dictionary<string, object> list = jsonList as Dictionary<string, object>;
                    List<AliProductSkuProperty> productSkuPropertyList = new List<AliProductSkuProperty>();
                    if (list.Keys.Contains("属性"))
                    {
                        foreach (KeyValuePair<string, object> attrLsts in list["属性"] as Dictionary<string, object>)
                        {
                            string skuAttrID = attrLsts.Key;
                            string propertyID = "";
                            string customsValue = "";
                            string v = attrLsts.Value.ToString();
                            if (!string.IsNullOrEmpty(v) && v.Contains("#"))
                            {
                                string[] idAndCustomsValue = v.Split('#');
                                propertyID = idAndCustomsValue[0];
                                customsValue = idAndCustomsValue[1];
                            }
                            else
                            {
                                propertyID = v;
                            }
                            AliProductSkuProperty productSku = null;
                            // Because the instance is shared, CustomAttrValue and the images set
                            // below are overwritten by each later SKU with the same pair, so the
                            // last SKU's values win.
                            productSku = Finallist.FirstOrDefault(s => s.AttrId == long.Parse(skuAttrID) && s.AttrValueId == long.Parse(propertyID));
                            if (productSku == null)
                            {
                                productSku = new AliProductSkuProperty(long.Parse(skuAttrID), long.Parse(propertyID));
                                Finallist.Add(productSku);
                            }
                            productSku.CustomAttrValue = customsValue;
                            // Image keys are looked up at SKU level with the attribute id as
                            // suffix, such as "大图14" and "套图14", matching where GenreatePriceValue
                            // writes them.
                            string imgValue = GetValueByXpathForJSON(list, "大图" + skuAttrID);
                            string imgValues = GetValueByXpathForJSON(list, "套图" + skuAttrID);
                            if (!string.IsNullOrEmpty(imgValue))
                            {
                                // A value without an http or https URL is taken as a file name
                                // under path and used only if that file exists; a URL is used as
                                // given.
                                Regex Remote = new Regex(@"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?");
                                if (!Remote.IsMatch(imgValue))
                                {
                                    string img = Path.Combine(path, imgValue);
                                    if (File.Exists(img))
                                    {
                                        productSku.CustomImage = AliProductImage.Create(img);
                                    }
                                }
                                else
                                {
                                    productSku.CustomImage = AliProductImage.Create(imgValue);
                                }
                            }
                            if (!string.IsNullOrEmpty(imgValues))
                            {
                                Regex Remote = new Regex(@"(http|https)://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?");
                                // RemoveEmptyEntries drops the empty item produced by the leading
                                // comma GenreatePriceValue writes; names whose files are missing
                                // under path are skipped.
                                string[] imgUrls = imgValues.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                List<AliProductImage> imgs = new List<AliProductImage>();
                                foreach (string imgurl in imgUrls)
                                {
                                    if (Remote.IsMatch(imgurl))
                                    {
                                        imgs.Add(AliProductImage.Create(imgurl));
                                    }
                                    else if (File.Exists(Path.Combine(path, imgurl)))
                                    {
                                        imgs.Add(AliProductImage.Create(Path.Combine(path, imgurl)));
                                    }
                                }
                                productSku.SkuImages = imgs.ToArray();
                            }

                            productSkuPropertyList.Add(productSku);
                        }
                    }
                    // The price object gets this SKU's own list of property references, in the
                    // order they appear under 属性.
                    ChoiceProductSkuPrice productSkuPrice = new Entity.ChoiceProductSkuPrice(productSkuPropertyList);
                    string s = GetValueByXpathForJSON(list, "供货价");
                    if (!string.IsNullOrEmpty(s))
                    {
                        // double.Parse uses the current culture and throws on text it cannot read,
                        // which ends the whole method through the catch.
                        productSkuPrice.SupplyPrice = double.Parse(s);
                    }
                    string weight = GetValueByXpathForJSON(list, "重量");
                    if (!string.IsNullOrEmpty(weight))
                    {
                        productSkuPrice.PackagWeight = double.Parse(weight);
                    }
                    string str = GetValueByXpathForJSON(list, "体积长");
                    if (!string.IsNullOrEmpty(str))
                    {
                        productSkuPrice.PackageLength = double.Parse(str);
                    }
                    string widthText = GetValueByXpathForJSON(list, "体积宽");
                    if (!string.IsNullOrEmpty(widthText))
                    {
                        productSkuPrice.PackageWidth = double.Parse(widthText);
                    }
                    string heightText = GetValueByXpathForJSON(list, "体积高");
                    if (!string.IsNullOrEmpty(heightText))
                    {
                        productSkuPrice.PackageHeight = double.Parse(heightText);
                    }
                    // When 商家编码 is absent, GetValueByXpathForJSON gives an empty string, so
                    // SkuCode is never null here.
                    string skuCode = GetValueByXpathForJSON(list, "商家编码");
                    productSkuPrice.SkuCode = skuCode;
                    skuprice.Add(productSkuPrice);
                }

                product.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(Finallist);
                product.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(skuprice);
            }
            catch
            {

            }
        }
        /// <summary>
        /// 通过字符json的xpath查找值
        /// </summary>
        /// <param name="xpath"></param>
        /// <returns></returns>
        public string GetValueByXpathForJSON(Dictionary<string, object> jsonList, string xpath)
        {
            // Walks nested dictionaries along a '/'-separated key path and returns the final value
            // as a string, so "属性/14" reads jsonList["属性"]["14"]. A missing key, a step that is
            // not a dictionary or a null value gives an empty string, through the null check or
            // the catch.
            string v = "";
            try
            {
                string[] strLis = xpath.Split('/');
                foreach (var s in strLis)
                {
                    if (s == strLis.Last() && jsonList.Keys.Contains(s))
                    {
                        v = jsonList[s].ToString();
                        return v;
                    }
                    else
                    {
                        jsonList = jsonList[s] as Dictionary<string, object>;
                        if (jsonList == null)
                        {
                            return string.Empty;
                        }

                    }
                }
            }
            catch
            {
                return "";
            }
            return v;
        }
        /// <summary>
        /// Resolves relativePath under basePath and refuses to leave it. The base is made absolute,
        /// using the current directory when empty, and given exactly one trailing separator, so
        /// "D:\p\RelationFile" does not also admit "D:\p\RelationFile2". For "..\x.txt" the full
        /// path "D:\p\x.txt" fails the case-insensitive prefix test and UnauthorizedAccessException
        /// is thrown; a rooted relativePath is refused the same way.
        /// </summary>
        private static string CombineWithinFolder(string basePath, string relativePath)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(baseFull, relativePath));
            if (!full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException(relativePath);
            }
            return full;
        }
        /// <summary>
        /// Deserializes with JavaScriptSerializer and returns the "skuArray" array, whose items are
        /// Dictionary&lt;string, object&gt;. Invalid JSON, a root that is not an object or a
        /// missing key throws to the caller, where GenerateSkus catches it.
        /// </summary>
        public Object[] GetJsonList(string content)
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            return (jsSerializer.DeserializeObject(content) as Dictionary<string, object>)["skuArray"] as Object[];

        }

        /// <summary>
        /// 生成系统属性
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public ReadOnlyCollection<AliProductProperty> GenerateSystem(string content)
        {
            // Parses the lines GenerateSysAttr writes back into properties. A line needs more than
            // two fields and a non-empty field 1, the attribute id. A positive field 3 makes an
            // id-based property; otherwise field 4 is taken as the text value, and field 5 becomes
            // the unit in both cases. ";10;;200;red;;;" gives id 10 with value id 200, while
            // ";10;;0;5;cm;;" gives id 10 with value "5" and unit "cm".
            try
            {
                List<AliProductProperty> attrs = new List<AliProductProperty>();
                // With Multiline, ".*" matches each line, plus empty matches that the check below
                // skips; '.' stops at '\n' but not at '\r', so a CRLF line keeps a '\r' in its
                // last field.
                Regex regex = new Regex(@".*", RegexOptions.Multiline);
                foreach (Match match in regex.Matches(content))
                {
                    if (!string.IsNullOrEmpty(match.Value))
                    {
                        string[] attr = match.Value.Split(';');
                        if (attr.Count() > 2 && !string.IsNullOrEmpty(attr[1]))
                        {
                            // long.Parse throws on a non-numeric id, and a line with three to five
                            // fields fails at attr[3], attr[4] or attr[5]; either way the catch
                            // returns null for the whole content, not a partial list.
                            long attId = long.Parse(attr[1]);
                            long valueId;
                            if (long.TryParse(attr[3], out valueId) && valueId > 0)
                            {
                                attrs.Add(new AliProductProperty(attId, valueId) { AttrValueUnit = attr[5] });
                            }
                            else
                            {
                                attrs.Add(new AliProductProperty(attId, attr[4]) { AttrValueUnit = attr[5] });
                            }
                        }
                    }
                }
                return new ReadOnlyCollection<AliProductProperty>(attrs);
            }
            catch (Exception)
            {

                return null;
            }
        }
        /// <summary>
        /// 产生照片路径数组
        /// 绝对路径或者网络路径
        /// </summary>
        /// <param name="content"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public string[] GeneratePhotoInfo(string content, string path)
        {
            List<string> photos = new List<string>();
            if (!string.IsNullOrEmpty(content))
            {
                string[] values = content.Split(new char[] { ',', ';', '，', '；' });
                string trimmed;
                Uri uri;
                foreach (string item in values)
                {
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        trimmed = item.Trim();
                        if (!Uri.TryCreate(trimmed.CompletionUri(), UriKind.Absolute, out uri))
                        {
                            string imgPath = Path.Combine(path, trimmed);
                            if (File.Exists(imgPath))
                            {
                                photos.Add(imgPath);
                            }
                        }
                      else
                        {
                            photos.Add(trimmed);
                        }
                    }
                }

            }

            // Take(6) caps the result after filtering, so blank items and missing files do not use
            // up any of the six places.
            return photos.Take(6).ToArray();
        }

        /// <summary>
        /// Reads the first sheet of an .xls workbook into a DataTable whose string columns are the
        /// GetExcelHead names. Row 0 must contain every expected name after trimming, or an
        /// exception naming the missing column is thrown. Cells are then mapped by position, not by
        /// header: cell j of a data row goes to column convertHead[j], so the check only proves the
        /// names are present, not that they are in that order.
        /// </summary>
        public System.Data.DataTable GenerateDataFromExcel(HSSFWorkbook workbook)
        {
            DataTable dt = new DataTable("importTable");
            ISheet sheet = workbook.GetSheetAt(0);
            List<string> Head = new List<string>();
            List<string> convertHead = GetExcelHead();
            foreach (var item in sheet.GetRow(0).Cells)
            {
                Head.Add(item.StringCellValue.Trim());
            }
            foreach (var columnName in convertHead)
            {
                if (!Head.Contains(columnName.Trim()))
                {
                    throw new Exception(String.Format("没找到“{0}”列", columnName));
                }
            }
            foreach (var columnName in convertHead)
            {
                DataColumn dc = new DataColumn(columnName, typeof(System.String));
                dt.Columns.Add(dc);
            }

            // Data starts at row 1; rows absent from the sheet are skipped, and cells past the
            // 18th are ignored because len is clipped to the header count.
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                int count = 0;
                IRow row = sheet.GetRow(i);
                if (row == null)
                {
                    continue;
                }

                // LastCellNum is one past the last cell index and negative for a row with no
                // cells, which the len <= 0 check skips.
                int len = row.LastCellNum;
                if (len > convertHead.Count)
                {
                    len = convertHead.Count;
                }
                if (len <= 0)
                {
                    continue;
                }
                DataRow dataRow = dt.NewRow();

                for (int j = 0; j < len; j++)
                {
                    var cell = row.GetCell(j);
                    // count advances for null cells too, so it always equals j, and an empty cell
                    // leaves its column as DBNull.
                    if (cell == null)
                    {
                        count++;
                        continue;
                    }
                    try
                    {
                        // Typed values are stored into string columns, which DataTable turns into
                        // text, so a numeric 5 becomes "5" and a boolean becomes "True". Formula
                        // cells are read as numbers; a formula with a text result throws, and the
                        // fallback tries StringCellValue and then an empty string.
                        switch (cell.CellType)
                        {
                            case CellType.Boolean: dataRow[convertHead[count]] = cell.BooleanCellValue; break;
                            case CellType.Error: dataRow[convertHead[count]] = cell.ErrorCellValue; break;
                            case CellType.Numeric: dataRow[convertHead[count]] = cell.NumericCellValue; break;
                            case CellType.String: dataRow[convertHead[count]] = cell.StringCellValue; break;
                            case CellType.Formula: dataRow[convertHead[count]] = cell.NumericCellValue; break;
                            default: dataRow[convertHead[count]] = cell.StringCellValue; break;
                        }
                    }
                    catch
                    {
                        try
                        {
                            dataRow[convertHead[count]] = cell.StringCellValue;
                        }
                        catch
                        {
                            dataRow[convertHead[count]] = string.Empty;
                        }
                    }
                    count++;
                }
                dt.Rows.Add(dataRow);
            }
            return dt;
        }
    }
}
