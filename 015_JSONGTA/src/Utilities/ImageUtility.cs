/*
 * Decodes, re-encodes, resizes, crops and thumbnails images with GDI+ and WPF imaging. It also
 * fetches images over HTTP, hashes files and renders product attributes into a JPEG table. Most
 * conversions follow one path: FileUtility.GetFileType sniffs the bytes, they are decoded into a
 * Bitmap, drawn onto a white canvas by SetImageBackground, and encoded in the requested format,
 * with Watermarker.WebpConvrtJpg as the fallback when GDI+ cannot decode. Thumbnails from
 * GetThumImage and ZoomImage go to freshly named files in a cache folder, returned through a ref
 * parameter, and remote reads retry before raising ImageDownloadException.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Caching;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Utilities.ImageCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Media.Imaging;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// The class holds no fields, so every method works only from its arguments, the file system
    /// and the network. The extension methods ConvertToJPG, SetImageBackground and DownloadImage
    /// let byte arrays, images and URL strings call them directly.
    /// </summary>
    public static class ImageUtility
    {

        /// <summary>
        /// 尝试将图片转为jpg格式
        /// </summary>
        /// <param name="sourceFileName"></param>
        /// <param name="targetFileName"></param>
        /// <returns></returns>
        public static bool TryConvertToJPG(string sourceFileName, string targetFileName)
        {
            // Reads the whole source, converts it and writes the target, and any exception from
            // reading, decoding or writing is swallowed and reported as false. A source already
            // detected as JPG is written back byte for byte, since ConvertImageFormatTo returns it
            // unchanged.
            try
            {
                byte[] datas = File.ReadAllBytes(sourceFileName);
                datas = ConvertImageFormatTo(datas, FileType.JPG);
                File.WriteAllBytes(targetFileName, datas);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 将图片转为JPG格式
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static byte[] ConvertToJPG(this byte[] source)
        {
            // Calls the converter with isForcibly false, so JPG input comes back as the very same
            // array.
            return ConvertImageFormatTo(source, FileType.JPG);
        }

        /// <summary>
        /// 将图片转为制定格式
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="imgFormat"></param>
        /// <returns></returns>
        public static byte[] ConvertImageFormatTo(string fileName, FileType imgFormat)
        {
            // Loads the entire file into memory before conversion, so a missing file throws here.
            byte[] source = File.ReadAllBytes(fileName);
            return ConvertImageFormatTo(source, imgFormat);
        }
        /// <summary>
        /// 将图片转换成指定格式
        /// isForcibly:为真时代表强制转换成指定格式
        /// return 转换后的字节流
        /// </summary>
        public static byte[] ConvertImageFormatTo(byte[] source, FileType imgType, bool isForcibly = false)
        {
            FileType imgTypeTarget;
            // The detected type, not the caller's assumption, decides whether work is needed. For
            // example, a PNG payload requested as JPG differs and is re-encoded, while a JPG
            // payload requested as JPG goes straight to the return of source unless isForcibly is
            // true.
            imgTypeTarget = FileUtility.GetFileType(source);
            if (imgType != imgTypeTarget || isForcibly == true)
            {
                // GetFormate maps only GIF, bmp, JPG and PNG, so any other target yields null and
                // the input is returned untouched.
                ImageFormat imgFormat = GetFormate(imgType);
                if (imgFormat != null)
                {
                    using (Stream s = new MemoryStream(source))
                    {
                        try
                        {
                            using (Bitmap bitmap = new Bitmap(s))
                            {
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // Drawing onto a white-filled canvas flattens transparency, so
                                    // transparent PNG or GIF areas become white in the output.
                                    // This matters for JPEG output, which has no alpha channel.
                                    using (Image whiteImage = bitmap.SetImageBackground(Color.White))
                                    {
                                        whiteImage.Save(ms, imgFormat);
                                        return ms.ToArray();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // When GDI+ cannot decode the bytes, the same bytes go through
                            // Watermarker.WebpConvrtJpg, and its result is flattened and encoded
                            // the same way. An exception from this fallback is not caught here and
                            // reaches the caller.
                            using (Bitmap bitmap = new Bitmap(Watermarker.WebpConvrtJpg(source)))//先尝试转换为webp
                            {
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    using (Image whiteImage = bitmap.SetImageBackground(Color.White))
                                    {
                                        whiteImage.Save(ms, imgFormat);
                                        return ms.ToArray();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached when the detected type already matches and isForcibly is false, or when the
            // target has no ImageFormat; the caller then receives the original array, not a copy.
            return source;
        }

        /// <summary>
        /// 设置图片背景
        /// </summary>
        /// <param name="source"></param>
        /// <param name="color"></param>
        /// <returns></returns>
        public static Bitmap SetImageBackground(this Image source, Color color)
        {
            // The new Bitmap has the source's pixel size and is returned undisposed, so the caller
            // owns it; the source image is left as it was.
            Bitmap bit = new Bitmap(source.Width, source.Height);
            using (Graphics g = Graphics.FromImage(bit))
            {
                using (Brush br = new SolidBrush(color))
                {
                    // The fill must come before DrawImage so that partly transparent source pixels
                    // blend against the chosen colour rather than against a transparent
                    // background.
                    g.FillRectangle(br, 0, 0, source.Width, source.Height);
                    g.DrawImage(source,
                        new Rectangle(0, 0, source.Width, source.Height));
                }
            }
            return bit;
        }

        /// <summary>
        /// 根据文件类型,返回对应的ImageFormat类型
        /// </summary>
        /// <param name="ftype"></param>
        /// <returns></returns>
        public static ImageFormat GetFormate(FileType ftype)
        {
            // The checks run in order and fall through to null for any other type, which
            // ConvertImageFormatTo treats as a signal to leave the bytes as they are.
            if (ftype == FileType.GIF)
                return ImageFormat.Gif;
            if (ftype == FileType.bmp)
                return ImageFormat.Bmp;
            if (ftype == FileType.JPG)
                return ImageFormat.Jpeg;
            if (ftype == FileType.PNG)
                return ImageFormat.Png;
            return null;
        }

        /// <summary>
        /// 将图片转为指定的格式
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="destFile"></param>
        /// <param name="imgType"></param>
        public static void ConvertImageFormatTo(string sourceFile, string destFile, FileType imgType)
        {
            // Reads sourceFile fully, converts it, then writes the result through
            // FileUtility.BytesToFile. An unsupported target type therefore copies the source
            // bytes to destFile.
            var bytes = ConvertImageFormatTo(sourceFile, imgType);
            FileUtility.BytesToFile(bytes, destFile);
        }
        /// <summary>
        /// Returns null when the file is missing; otherwise it decodes from an in-memory copy, so
        /// the file itself is not held open. The MemoryStream is not disposed because a GDI+ image
        /// built from a stream keeps reading it for the image's lifetime. Decode failures fall back
        /// to Watermarker.WebpConvrtJpg.
        /// </summary>
        public static System.Drawing.Image GetBitmapImage(string filePath)
        {
            if (File.Exists(filePath))
            {
                var data = File.ReadAllBytes(filePath);
                try
                {
                    return Bitmap.FromStream(new MemoryStream(data, writable: false));
                }
                catch (Exception ex)
                {
                    return Watermarker.WebpConvrtJpg(data);
                }
            }
            return null;
        }
        /// <summary>
        /// Behaves exactly like GetBitmapImage. The file-based Resize overload loads its source
        /// through this method, so the same fallback decoding applies there.
        /// </summary>
        public static System.Drawing.Image GetImage(string filePath)
        {
            if (File.Exists(filePath))
            {
                var data = File.ReadAllBytes(filePath);
                try
                {
                    return Bitmap.FromStream(new MemoryStream(data, writable: false));
                }
                catch (Exception ex)
                {
                    return Watermarker.WebpConvrtJpg(data);
                }
            }
            return null;
        }

        /// <summary>
        /// 重设图象尺寸
        /// </summary>
        /// <param name="sourceImage">图象</param>
        /// <param name="mode">缩放类型</param>
        /// <param name="value">新尺寸</param>
        /// <returns></returns>
        private static System.Drawing.Image Resize(System.Drawing.Image sourceImage, ZoomMode mode, dynamic value)
        {
            // value is dynamic, so the constructor overload of the chosen IResize class is bound
            // at run time from value's actual type.
            ImageCore.IResize resize = CreateResize(mode, value);
            using (Bitmap bitmap = resize.Resize(sourceImage))
            {
                using (System.Drawing.Image image = bitmap.SetImageBackground(Color.White))
                {
                    // The resized, white-backed frame is round-tripped through JPEG and the stream
                    // rewound so FromStream reads from the start. The returned image therefore
                    // stays valid after bitmap and image are disposed, and the stream stays open
                    // because that image still reads from it.
                    Stream tStream = new MemoryStream();
                    image.Save(tStream, ImageFormat.Jpeg);
                    tStream.Position = 0;
                    return System.Drawing.Image.FromStream(tStream);
                }
            }
        }

        /// <summary>
        /// 重设图象大小
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="targetFileName">目标文件</param>
        /// <param name="zoomMode">缩放类型</param>
        /// <param name="value">动态值</param>
        private static void Resize(string sourceFileName, string targetFileName, ZoomMode zoomMode, dynamic value)
        {
            // Delegates with JPEG as the output format.
            Resize(sourceFileName, targetFileName, zoomMode, value, ImageFormat.Jpeg);
        }

        /// <summary>
        /// 重设图象大小
        /// </summary>
        /// <param name="sourceFileName">源文件</param>
        /// <param name="targetFileName">目标文件</param>
        /// <param name="zoomMode">缩放类型</param>
        /// <param name="value">动态值</param>
        /// <param name="imageFormat">Image格式指定</param>
        private static void Resize(string sourceFileName, string targetFileName, ZoomMode zoomMode, dynamic value, ImageFormat imageFormat)
        {
            ImageCore.IResize resize = CreateResize(zoomMode, value);
            // GetImage yields null when sourceFileName does not exist, and that null is then
            // handed to resize.Resize.
            using (System.Drawing.Image sourceImage = GetImage(sourceFileName))
            {
                using (Bitmap bitmap = resize.Resize(sourceImage))
                {
                    using (System.Drawing.Image image = bitmap.SetImageBackground(Color.White))
                    {
                        // Saving to a path creates or overwrites targetFileName in imageFormat,
                        // whatever the file's extension says.
                        image.Save(targetFileName, imageFormat);
                    }
                }
            }
        }

        /// <summary>
        /// 创建一个缩放类
        /// </summary>
        /// <param name="zoomMode">缩放类型</param>
        /// <param name="value">动态值</param>
        /// <returns>缩放接口</returns>
        private static ImageCore.IResize CreateResize(ZoomMode zoomMode, dynamic value)
        {
            // Width, Height, MaxValue and Percent each pick their own resizer. Any other ZoomMode
            // value falls to WidthAndHeightResize, so value must then suit that class's
            // constructor.
            switch (zoomMode)
            {
                case ZoomMode.Width:
                    return new WidthResize(value);
                case ZoomMode.Height:
                    return new HeightResize(value);
                case ZoomMode.MaxValue:
                    return new MaxValueResize(value);
                case ZoomMode.Percent:
                    return new PercentageResize(value);
                default:
                    return new WidthAndHeightResize(value);
            }
        }

        /// <summary>
        /// 图片格式转换,排序图片格式
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        private static byte[] ConverterImage(byte[] datas, out FileType fileType)
        {
            // GIF, PNG and JPG pass through as they are. Anything else, such as a bmp, is
            // re-encoded as JPEG, and fileType is reported as JPG so the caller encodes with a
            // matching ImageFormat.
            fileType = FileUtility.GetFileType(datas);
            if (fileType != FileType.GIF && fileType != FileType.PNG && fileType != FileType.JPG)
            {
                //转换成支持的格式(JPG为主),整理失败就不在上传
                datas = ConvertImageFormatTo(datas, FileType.JPG);
                fileType = FileType.JPG;
            }
            return datas;
        }

        /// <summary>
        /// 图片处理
        /// 限制宽为1024,根据原图片比例压缩
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static byte[] ProcessImage(byte[] datas)
        {
            //原始图片为0KB
            if ((datas != null) && (datas.Length == 0))
            {
                // Only a non-null empty array is rejected here; null continues into
                // ConverterImage.
                throw new Exception("图片异常，大小为0KB");
            }

            FileType imgType;
            // After this call imgType is always GIF, PNG or JPG, so GetFormate further down never
            // returns null.
            datas = ConverterImage(datas, out imgType);

            using (MemoryStream stream = new MemoryStream(datas))
            {
                using (System.Drawing.Image source = System.Drawing.Image.FromStream(stream))
                {
                    //设置了图片的宽不能大于1024像素
                    int width = 1024;
                    int x, y;
                    // Only images wider than 1024 px are scaled, keeping the aspect ratio with
                    // integer division. For example, 2048×1536 becomes 1024×768, and 3000×1001
                    // becomes 1024×341 because 1025024/3000 truncates. Narrower images keep their
                    // size but are still redrawn and re-encoded.
                    if (source.Width > width)
                    {
                        x = width;
                        y = (source.Height * width / source.Width);
                    }
                    else
                    {
                        x = source.Width;
                        y = source.Height;
                    }
                    Size size = new Size(x, y);
                    System.Drawing.Image sournce = source;
                    Bitmap bitmap = new Bitmap(size.Width, size.Height);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.SmoothingMode = SmoothingMode.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        // The white fill comes first so transparent pixels of PNG or GIF sources
                        // come out white; the source is then stretched into the full target
                        // rectangle.
                        graphics.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
                        graphics.DrawImage(sournce, 0, 0, size.Width, size.Height);
                        using (MemoryStream ms = new MemoryStream())
                        {
                            // Encodes in the possibly converted source format rather than always
                            // in JPEG, so a PNG stays a PNG.
                            bitmap.Save(ms, GetFormate(imgType));
                            return ms.ToArray();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 图片等比缩放
        /// </summary>
        /// <param name="fromFile">原图数据</param>
        /// <param name="fileSaveUrl">缩略图存放地址</param>
        /// <param name="maxWidth">目标宽度</param>
        /// <param name="maxHeight">目标高度</param>
        /// <returns></returns>
        public static void CutForCustom(byte[] fromFile, string fileSaveUrl, int maxWidth, int maxHeight)
        {
            // ProcessImage first caps the width at 1024 px, so the crop coordinates below refer to
            // that processed image, not to fromFile.
            byte[] datas = ProcessImage(fromFile);
            System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(datas), true);
            // Both ratios are rounded to two decimals, so near-equal shapes count as equal and are
            // not cropped. Only the ratio of maxWidth to maxHeight is used, and the crop keeps the
            // processed image's pixel scale.
            double maxWh = System.Math.Round((double)maxWidth / (double)maxHeight, 2);
            double oriWh = System.Math.Round((double)img.Width / (double)img.Height, 2);
            Rectangle fromR = new Rectangle(0, 0, 0, 0);//原图截图位置和大小
            if (maxWh == oriWh)
            {
                fromR.X = 0;
                fromR.Y = 0;
                fromR.Width = img.Width;
                fromR.Height = img.Height;
            }
            else if (maxWh > oriWh)
            {
                // The target is wider than the source, so full width is kept and a centred band is
                // cut vertically. For example, with maxWidth 200 and maxHeight 100 (ratio 2.00)
                // and a 1024×768 image, height is floor(1024/2.00)=512 and Y is
                // floor((768−512)/2)=128.
                fromR.X = 0;
                fromR.Y = (int)System.Math.Floor((double)(img.Height - img.Width / maxWh) / 2);
                fromR.Width = img.Width;
                fromR.Height = (int)System.Math.Floor((double)img.Width / maxWh);
            }
            else
            {
                // The target is narrower than the source, so full height is kept and a centred
                // strip is cut horizontally. For example, with ratio 1.00 and a 1024×768 image,
                // width is floor(768×1.00)=768 and X is floor((1024−768)/2)=128.
                fromR.X = (int)System.Math.Floor((double)(img.Width - img.Height * maxWh) / 2);
                fromR.Y = 0;
                fromR.Width = (int)System.Math.Floor((double)img.Height * maxWh);
                fromR.Height = img.Height;
            }

            // The crop is read from a WPF BitmapImage decoded from the same processed bytes, so
            // its dimensions match the img values used for fromR.
            BitmapImage tBitmapImage = ImageUtility.ByteArrayToBitmapImage(datas);
            System.Windows.Int32Rect tInt32Rect = new System.Windows.Int32Rect(fromR.X, fromR.Y, fromR.Width, fromR.Height);
            // Bytes per row of the cropped area. The crop is copied and written out in the decoded
            // format (and palette), so the colours and stride line up whatever its bit depth.
            int tStride = tBitmapImage.Format.BitsPerPixel * tInt32Rect.Width / 8;
            // Holds the whole crop row by row. At 32 bits per pixel, a 768×768 crop has a stride
            // of 3072 bytes and needs 2,359,296 bytes.
            byte[] tByte = new byte[tInt32Rect.Height * tStride];
            tBitmapImage.CopyPixels(tInt32Rect, tByte, tStride, 0);
            // The crop becomes a new BitmapSource with the decoded format and palette, and is
            // written to fileSaveUrl, whose extension picks PNG or JPEG.
            SaveImageToFile(BitmapSource.Create(fromR.Width, fromR.Height, 0, 0, tBitmapImage.Format, tBitmapImage.Palette, tByte, tStride), fileSaveUrl);
            // img serves only for the dimensions used in computing fromR and is disposed once the
            // file is written.
            img.Dispose();
        }
        /// <summary>
        /// Opens filePath with FileMode.Create, which creates or truncates it, and writes the one
        /// frame added to the encoder just before saving.
        /// </summary>
        private static void SaveImageToFile(BitmapSource image, string filePath)
        {
            var tBitmapEncoder = GetBitmapEncoder(filePath);
            tBitmapEncoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream tFileStream = new FileStream(filePath, FileMode.Create))
            {
                tBitmapEncoder.Save(tFileStream);
            }
        }
        /// <summary>
        /// The extension check is case-insensitive, so ".PNG" also yields a PNG encoder; every
        /// other extension, including none, gets JPEG.
        /// </summary>
        private static System.Windows.Media.Imaging.BitmapEncoder GetBitmapEncoder(string filePath)
        {
            var extension = System.IO.Path.GetExtension(filePath);
            if (extension.ToLower().Equals(".png")) return new PngBitmapEncoder();
            return new JpegBitmapEncoder();
        }
        /// <summary>
        /// 图片别存为
        /// </summary>
        /// <param name="uri"></param>
        public static void SaveAs(Uri uri)
        {
            // The extension of the URI's local path feeds both the dialog filter and the suggested
            // name; for example, ".jpg" produces the filter "JPG|*.jpg".
            string fileExt = Path.GetExtension(uri.LocalPath);

            SaveFileDialog dialog = new SaveFileDialog();
            if (!String.IsNullOrEmpty(fileExt))
            {
                dialog.Filter = String.Format("{0}|*{1}",
                    fileExt.Substring(1).ToUpper(),
                    fileExt);
                dialog.FilterIndex = 0;
            }
            else
            {
                dialog.Filter = "所有文件|*.*";
                dialog.FilterIndex = 0;
            }
            // Only the last path segment is suggested as the file name.
            dialog.FileName = System.IO.Path.GetFileName(uri.LocalPath);
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as doing nothing.
            if (dialog.ShowDialog() == true)
            {
                using (WebClient client = new WebClient())
                {
                    // The download is started asynchronously, and the method returns without
                    // waiting for it or reporting its outcome.
                    client.DownloadFileAsync(uri, dialog.FileName);
                }
            }
            dialog = null;
        }
        /// <summary>
        /// 图片别存为
        /// </summary>
        /// <param name="fileName"></param>
        public static void SaveAs(string fileName)
        {
            // Null or empty names are ignored. Any other string must parse as an absolute URI,
            // such as a full local path or an http address, or the Uri constructor throws.
            if (!string.IsNullOrEmpty(fileName))
            {
                SaveAs(new Uri(fileName));
            }
        }

        /// <summary>
        /// 取得图片编码类型
        /// </summary>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            // Matches the MIME type exactly as given among the installed GDI+ encoders and returns
            // null when none matches; GetThumImage asks for "image/jpeg".
            var encoders = ImageCodecInfo.GetImageEncoders();
            for (var i = 0; i < encoders.Length; i++)
            {
                if (encoders[i].MimeType == mimeType)
                {
                    return encoders[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取图片地址
        /// </summary>
        /// <returns></returns>
        private static string getImagePath()
        {
            // Creates the cache folder under AppUtility.ExecPath on first use. The file name is a
            // new GUID with its hyphens removed (32 hex characters) plus ".jpg", so every call
            // yields a separate file.
            string directory = Path.Combine(AppUtility.ExecPath, "_cache", "ImagesData");
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            return Path.Combine(directory, Guid.NewGuid().ToString().Replace("-", "") + ".jpg");
        }

        /// <summary>
        /// 生成缩略图
        /// </summary>
        /// <param name="imgStream">原图片 如果要生成的设是文件缩略图 则为图片url</param>
        /// <param name="quality">图片压缩率 1 - 90</param>
        /// <param name="multiple">生成缩略图的压缩倍数</param>
        /// <param name="size">目标大小</param>
        /// <param name="outputFile">返回缩略图地址</param>
        /// <returns></returns>
        public static bool GetThumImage(Stream imgStream, long quality, double multiple, int size, ref string outputFile)
        {
            try
            {
                // outputFile is assigned before any decoding, so the caller sees the new cache
                // path even when a later step fails and false is returned.
                outputFile = getImagePath();
                var thumquality = quality;

                var originalImage = new Bitmap(imgStream);

                var info = GetEncoderInfo("image/jpeg");

                var myEncoder = System.Drawing.Imaging.Encoder.Quality;
                var myEncoderParameters = new EncoderParameters(1);
                var myEncoderParameter = new EncoderParameter(myEncoder, thumquality);
                myEncoderParameters.Param[0] = myEncoderParameter;

                float width = originalImage.Width;
                float height = originalImage.Height;

                // Both dimensions are divided by multiple and truncated. For example, a 1200×800
                // image with multiple 2 becomes 600×400, and a 1000×700 image with multiple 3
                // becomes 333×233.
                var img = new Bitmap((int)(width / multiple), (int)(height / multiple));
                var graphic = Graphics.FromImage(img);

                graphic.DrawImage(originalImage, 0, 0, width / (float)multiple, height / (float)multiple);
                graphic.Dispose();

                img.Save(outputFile, info, myEncoderParameters);

                Uri uri;
                var isURLOrImgLocalUrl =
                    Uri.TryCreate(StringUtility.CompletionUri(outputFile), UriKind.Absolute, out uri)
                    && uri.IsFile;

                // The size check runs only when the completed output path parses as an absolute
                // file URI. The saved file is re-read and its length compared in kilobytes; for
                // example, 150,000 bytes is about 146.5 KB and exceeds a size of 100.
                if (isURLOrImgLocalUrl && File.ReadAllBytes(uri.LocalPath).Length / 1024.0 > size)
                {

                    // If the saved file is larger than size kilobytes, the method retries once at
                    // quality 90 and scale 1 on the same stream, with no size limit, so the
                    // retry's file is kept whatever its size. That second call re-reads
                    // imgStream, so the stream must still be readable from the start, and it
                    // writes to a fresh cache file.
                    return GetThumImage(imgStream, 90, 1, int.MaxValue, ref outputFile);
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an unreadable stream or a failed save, is reported as
                // false, and outputFile may then name a file that was never written.
                return false;
            }
        }

        /// <summary>
        /// 生成缩略图 -- 2
        /// </summary>
        /// <param name="imgStream">原图片 如果要生成的设是文件缩略图 则为图片url</param>
        /// <param name="destHeight">压缩后的高度</param>
        /// <param name="destWidth">压缩后的宽度</param>
        /// <param name="outputFile"></param>
        /// <returns></returns>
        public static bool ZoomImage(Stream imgStream, int destHeight, int destWidth, ref string outputFile)
        {
            try
            {
                // As in GetThumImage, a fresh cache path is assigned to outputFile first.
                outputFile = getImagePath();
                System.Drawing.Image fromFile = new Bitmap(imgStream);

                int toWidth = 0;
                int toHeight = 0;
                var oldWidth = fromFile.Width;
                var oldHeight = fromFile.Height;

                // Only images larger than the box in either dimension are shrunk; smaller ones
                // keep their size and are centred.
                if (oldHeight > destHeight || oldWidth > destWidth)
                {
                    // Cross-multiplying compares aspect ratios without division. For example,
                    // fitting 1600×900 into 400×300 gives 480,000 > 360,000, so width is the
                    // limit, toWidth is 400 and toHeight is 400×900/1600=225.
                    if ((oldWidth * destHeight) > (oldHeight * destWidth))
                    {
                        toWidth = destWidth;
                        toHeight = (destWidth * oldHeight) / oldWidth;
                    }
                    else
                    {
                        toHeight = destHeight;
                        toWidth = (oldWidth * destHeight) / oldHeight;
                    }
                }
                else
                {
                    toWidth = oldWidth;
                    toHeight = oldHeight;
                }

                // The canvas always has the full destination size, so the scaled image is centred
                // with margins. In the example above it is drawn at (0, (300−225)/2) = (0, 37)
                // after integer division, and the margins stay transparent from the Clear call.
                var bitmap = new Bitmap(destWidth, destHeight);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.Transparent);
                    graphics.CompositingQuality = CompositingQuality.HighQuality;
                    graphics.SmoothingMode = SmoothingMode.HighQuality;
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    graphics.DrawImage(fromFile, new Rectangle((destWidth - toWidth) / 2, (destHeight - toHeight) / 2, toWidth, toHeight), 0, 0, fromFile.Width, fromFile.Height, GraphicsUnit.Pixel);
                    graphics.Dispose();
                }

                var thumEncoderParameters = new EncoderParameters();
                long[] quilty = { 100 };
                var thumEncoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quilty);
                thumEncoderParameters.Param[0] = thumEncoderParameter;
                // fromFile is released once it has been drawn; imgStream is not disposed here and
                // stays with the caller.
                fromFile.Dispose();

                bitmap.Save(outputFile);
                return true;

            }
            catch
            {
                // Any exception yields false, while outputFile still holds the path assigned at
                // the start.
                return false;
            }
        }

        /// <summary>
        /// 按照传入的值按最大边等比缩放图片
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="value"></param>
        public static byte[] AutoResize(byte[] datas, int value)
        {
            // Resizes through the MaxValue resizer, then flattens onto white and encodes as JPEG.
            // Resize already returns a white-backed image decoded from JPEG, so this step flattens
            // it a second time.
            using (MemoryStream stream = new MemoryStream(datas))
            {
                using (System.Drawing.Image source = System.Drawing.Image.FromStream(stream))
                {
                    using (System.Drawing.Image img = Resize(source, ZoomMode.MaxValue, value))
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            using (System.Drawing.Image whiteImage = img.SetImageBackground(Color.White))
                            {
                                whiteImage.Save(ms, ImageFormat.Jpeg);
                                return ms.ToArray();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取图片长宽
        /// </summary>
        /// <param name="imageURL"></param>
        /// <returns></returns>
        public static System.Drawing.Image GetImageSize(string imageURL)
        {
            // DownloadImage retries up to three times and throws ImageDownloadException on
            // failure. For a local file it returns the bytes, or an empty array if the read fails,
            // and that array is then passed to the decoder.
            byte[] bytes = DownloadImage(imageURL);
            return GetImageSize(bytes);
        }

        /// <summary>
        /// 获取图片长宽
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static System.Drawing.Image GetImageSize(byte[] datas)
        {
            // The caller receives a full Image, not just its size, and owns it. When GDI+ cannot
            // decode the data, Watermarker.WebpConvrtJpg is used instead.
            try
            {
                using (MemoryStream stream = new MemoryStream(datas))
                {
                    return System.Drawing.Image.FromStream(stream);
                }
            }
            catch (Exception ex)
            {
                return Watermarker.WebpConvrtJpg(datas);
            }
        }

        /// <summary>    
        /// byte数组转BitmapImage    
        /// </summary>    
        /// <param name="array"></param>    
        /// <returns></returns>    
        public static BitmapImage ByteArrayToBitmapImage(byte[] array)
        {
            using (var stream = new MemoryStream(array))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad makes EndInit decode all the data while the stream is still open, which
                // is why the using block can dispose the stream before the image is used. Freeze
                // then makes the image read-only and usable from threads other than the one that
                // created it.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="imageURL"></param>
        /// <returns></returns>
        public static byte[] DownloadImage(this string imageURL)
        {
            // The string passes through StringUtility.CompletionUri and must then parse as an
            // absolute URI, or the Uri constructor throws before any attempt is made.
            Uri uri = new Uri(StringUtility.CompletionUri(imageURL));

            // File URIs are read straight from disk with no retries, and any read error yields an
            // empty array instead of an exception.
            if (uri.IsFile)
            {
                try
                {
                    return File.ReadAllBytes(uri.LocalPath);
                }
                catch (Exception ex)
                {
                    return new byte[] { };
                }
            }
            ImageDownloadException lastError = null;
            // Up to three attempts run back to back with no delay. Each failure, including one
            // raised by AppUtility.CheckIsHijacked, replaces lastError, so only the last attempt's
            // cause reaches the caller.
            for (int iRetry = 0; iRetry < 3; iRetry++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                    request.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; WOW64; Trident/4.0; GTB7.5; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C; .NET4.0E)";
                    request.Host = uri.Host;
                    // Timeout bounds the wait for the response at 30 s, and ReadWriteTimeout
                    // bounds reading the body at 40 s.
                    request.Timeout = 30000;
                    request.ReadWriteTimeout = 40000;
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        AppUtility.CheckIsHijacked(response);
                        // The body is read to its end in chunks, so a response without a known
                        // length still comes back whole.
                        return ImageUtility.ConvertToByte(response.GetResponseStream());
                    }
                }
                catch (Exception ex)
                {
                    lastError = new ImageDownloadException(imageURL, "图片", ex);
                }
            }
            if (lastError != null) throw lastError;
            throw new ImageDownloadException(imageURL, "图片", null);
        }

        /// <summary>
        /// 图片是否存在
        /// </summary>
        /// <param name="imageURL"></param>
        /// <returns></returns>
        public static bool ExistImageUrl(string imageURL)
        {
            Uri uri = new Uri(StringUtility.CompletionUri(imageURL));
            ImageDownloadException lastError = null;
            for (int iRetry = 0; iRetry < 3; iRetry++)
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                    request.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; WOW64; Trident/4.0; GTB7.5; SLCC2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C; .NET4.0E)";
                    request.Host = uri.Host;
                    // Asks for only the first byte. A server that honours ranges replies 206 with
                    // one byte, a server that ignores them replies 200, and both count as the
                    // image existing.
                    request.AddRange(0, 0);
                    request.Timeout = 15000;
                    request.ReadWriteTimeout = 30000;

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        AppUtility.CheckIsHijacked(response);
                        if (response.StatusCode == HttpStatusCode.PartialContent || response.StatusCode == HttpStatusCode.OK)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                catch (WebException ex)
                {
                    // A WebException carrying an HTTP response, such as a 404, is a definite
                    // answer: the response is closed and false is returned at once, with no retry.
                    // Without a response, as with timeouts or connection failures, the attempt is
                    // retried.
                    HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                    if (errorResponse == null)
                    {
                        lastError = new ImageDownloadException(imageURL, "图片", ex);
                    }
                    else
                    {
                        errorResponse.Close();
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    lastError = new ImageDownloadException(imageURL, "图片", ex);
                }
            }
            // After three failed attempts the last cause is thrown rather than false returned, so
            // callers must handle ImageDownloadException as well.
            if (lastError != null) throw lastError;
            throw new ImageDownloadException(imageURL, "图片", null);
        }

        /// <summary>
        /// 批量下载图片
        /// </summary>
        /// <param name="uriStrings"></param>
        /// <returns></returns>
        public static List<DownloadInfo> BatchDownload(IEnumerable<string> uriStrings)
        {
            // Null or empty input returns an empty list at once. Every string, duplicates
            // included, gets its own DownloadInfo in input order, and that object is passed to
            // ImageDownloader.Download so the callback can find it again.
            var list = new List<DownloadInfo>();
            if (uriStrings != null && uriStrings.Any())
            {
                foreach (var uriString in uriStrings)
                {
                    var info = new DownloadInfo(uriString);
                    list.Add(info);
                    ImageDownloader.Download(info.UriString, BatchDownloadCallback, info);
                }
                // Blocks the calling thread, re-checking every 300 ms, for as long as any entry
                // still reports Waiting; BatchDownloadCallback is what sets Success or Error.
                while (list.FirstOrDefault(i => i.Status == DownloadStatus.Waiting) != null)
                {
                    Thread.Sleep(300);
                }
            }
            return list;
        }

        /// <summary>
        /// Recovers the DownloadInfo from the result's Tag, which BatchDownload set when starting
        /// the download. A null Error marks success and records the local file; an error only sets
        /// Status and leaves DownloadFile as it was.
        /// </summary>
        private static void BatchDownloadCallback(ImageDownlaodResult obj)
        {
            var info = (DownloadInfo)obj.Tag;
            if (obj.Error == null)
            {
                info.Status = DownloadStatus.Success;
                info.DownloadFile = obj.LocalFile;

            }
            else
            {
                info.Status = DownloadStatus.Error;
            }
        }

        /// <summary>
        /// 将Stream转化为Byte数据
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private static byte[] ConvertToByte(Stream stream)
        {
            // Reads up to 5120 bytes per call until Read returns 0, so streams of unknown length,
            // such as network responses, are copied whole. The input stream is not closed here.
            byte[] buffer = new byte[5120];
            using (MemoryStream ms = new MemoryStream())
            {
                int i;
                while ((i = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, i);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 获得图片md5
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string filePath)
        {
            // filePath must parse as an absolute URI or a rooted local path. Its LocalPath is
            // opened with FileShare.ReadWrite, so the hash can be taken while other handles read
            // or write the file.
            Uri uri = new Uri(filePath);
            using (var file = new FileStream(uri.LocalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                try
                {
                    MD5 md5 = new MD5CryptoServiceProvider();
                    byte[] retVal = md5.ComputeHash(file);
                    StringBuilder sb = new StringBuilder();
                    // Each byte becomes two lowercase hex digits, so the 16-byte MD5 digest yields
                    // a 32-character string.
                    for (int i = 0; i < retVal.Length; i++)
                    {
                        sb.Append(retVal[i].ToString("x2"));
                    }
                    return sb.ToString();
                }
                catch (Exception ex)
                {
                    // Any failure is rethrown as a plain Exception carrying only the original
                    // message.
                    throw new Exception(ex.Message);
                }
                finally
                {
                    file.Dispose();
                }
            }
        }

        /// <summary>
        /// 商品属性本地化方法
        /// </summary>
        /// <param name="attributes"></param>
        /// <param name="onlineShop"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static string ProductAttributeConvert(Dictionary<string, string> attributes, OnlineShop onlineShop, long? productId)
        {
            // When IsEmptyAndGreaterThanZero is false, the method returns null without creating a
            // file.
            if (attributes.IsEmptyAndGreaterThanZero())
            {
                //设置Bitmap 宽高
                int height = attributes.Count() / 2;
                // Two attributes share each 44 px row, so the count is rounded up. For example, 5
                // attributes give 5/2=2 plus one for the remainder, so 3 rows and a 1008×132
                // canvas.
                if (attributes.Count() % 2 > 0)
                {
                    height++;
                }

                var newBitmap = new Bitmap(1008, 44 * height);

                Graphics graphics = Graphics.FromImage(newBitmap);
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                graphics.Clear(Color.White);

                // index cycles 0 to 3, and row advances after the second and fourth items. Items 0
                // and 1 land on row 0 in the left and right columns, items 2 and 3 on row 1, and
                // item 4 on row 2 at index 0. The dictionary's enumeration order sets the drawing
                // order.
                var index = 0;
                var row = 0;
                foreach (var item in attributes)
                {

                    //设置属性值
                    TextConvert(graphics, index, item.Key, item.Value, row);
                    index++;

                    if (index == 4)
                    {
                        index = 0;
                        row++;
                    }

                    if (index == 2)
                    {
                        row++;
                    }

                }

                string file;
                // The file name is the shop type and product id joined by "_" under
                // AppUtility.Temp_Images, with no extension; a null productId gives an empty id
                // part.
                file = Path.Combine(AppUtility.Temp_Images, (onlineShop.ShopType.ToString() + "_" + productId.ToString()));


                newBitmap.Save(file, ImageFormat.Jpeg);
                return file;
            }
            return null;
        }

        /// <summary>
        /// 获取画字
        /// </summary>
        /// <param name="g"></param>
        /// <param name="attr"></param>
        /// <param name="font"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        private static string GetString(Graphics g, string attr, Font font, float width)
        {
            // Removes one trailing character per recursive call until the measured width fits; for
            // example, a string that fits after 5 removals is measured 6 times. The shortened text
            // is returned without any ellipsis.
            if (g.MeasureString(attr, font).Width > width)
            {
                return GetString(g, attr.Substring(0, attr.Length - 1), font, width);
            }
            return attr;
        }

        /// <summary>
        /// 转换文字
        /// </summary>
        /// <param name="g"></param>
        /// <param name="index"></param>
        /// <param name="attrName"></param>
        /// <param name="attrValue"></param>
        /// <param name="row"></param>
        private static void TextConvert(Graphics g, int index, string attrName, string attrValue, int row)
        {
            // Attribute names are drawn with the black brush and values with the gray one, in a 24
            // px font.
            Font fontSourceSize = new Font("微软雅黑", 24, FontStyle.Regular, GraphicsUnit.Pixel);
            SolidBrush Red = new SolidBrush(Color.Black);
            SolidBrush Gray = new SolidBrush(Color.Gray);

            switch (index)
            {
                // Indexes 0 and 2 start the left column of a row, so they paint the full 1008×44
                // row background first. The right-column item (index 1 or 3) is drawn afterwards
                // on the same row; otherwise this fill would cover it. Rows started by index 0 and
                // index 2 get different fill colours, giving alternating bands.
                case 0:
                case 2:
                    Brush b = new SolidBrush(ColorTranslator.FromHtml("#F5F5F5"));

                    if (index == 2)
                    {
                        b = new SolidBrush(ColorTranslator.FromHtml("#FFFFFF"));
                    }

                    g.FillRectangle(b, 0, 44 * row, 1008, 44);

                    // Names are cut to 126 px and followed by a colon at x=20, and values are cut
                    // to 370 px at x=150. Text sits 4 px below the row top, so row 2 is drawn at
                    // y=92.
                    g.DrawString(GetString(g, attrName, fontSourceSize, 126f) + ":", fontSourceSize, Red, 20f, 4 + row * 44);
                    g.DrawString(GetString(g, attrValue, fontSourceSize, 370), fontSourceSize, Gray, 150f, 4 + row * 44);
                    break;
                case 1:
                case 3:
                    // The right column mirrors the left, offset by 500 px: names at x=514 and
                    // values at x=654, with the same width limits.
                    g.DrawString(GetString(g, attrName, fontSourceSize, 126f) + ":", fontSourceSize, Red, (500 + 14f), 4 + row * 44);
                    g.DrawString(GetString(g, attrValue, fontSourceSize, 370), fontSourceSize, Gray, (500 + 154f), 4 + row * 44);
                    break;
            }
        }

        /// <summary>
        /// 获得图片md5
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(byte[] filePath)
        {
            // Hashes the given bytes directly rather than reading a file, producing the same
            // 32-character lowercase hex form as the path overload.
            try
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(filePath);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
