/*
 * Builds and holds the rows for the marketing-image window and saves the chosen rows through
 * ProductBLL. For each product it derives a square image of at least 800x800 and a 3:4 image of at
 * least 750x1000. Both derivations download the source, pad it onto a white canvas when it is too
 * small, and crop it when its ratio is off. Each new image is written as a GUID-named JPG into
 * _cache/EditImage under the program folder. IsWaiting and WaitMessage report progress while
 * loading and saving run on background threads.
 */
using GTA.Collect.Model;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Arise.Views
{
	public class BatchGenerateMarketingViewmodel : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged成员

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
		public ProductBLL ProductBLL { get; private set; }

		public BatchGenerateMarketingViewmodel(AriseProductSimply[] products, ProductBLL productBLL)
		{
			this.ProductBLL = productBLL;
			// The cache folder is set up before init starts, because GetImage11 and GetImage34
			// write into it.
			directoryName = Path.Combine(AppUtility.ExecPath, "_cache", "EditImage");
			if (!Directory.Exists(directoryName))
			{
				Directory.CreateDirectory(directoryName);
			}
			this.IsWaiting = true;
			this.WaitMessage = "正在加载数据，请稍后...";
			ThreadProxy.Execute(() => { this.init(products); }, (retult) =>
			{
				this.IsWaiting = false;
				this.WaitMessage = string.Empty;
			});
		}
		private void init(AriseProductSimply[] items)
		{
			// A fresh collection replaces any earlier rows. Rows are then added one at a time
			// through AddForThread as they are built.
			this.Datas = new ObservableCollection<GenerateMarketingModel>();
			int i = 0;
			foreach (var item in items)
			{
				i++;
				this.WaitMessage = string.Format("正在加载数据，请稍后...{0}/{1}", i, items.Length);
				// A product whose images fail to download or process is left out and loading moves
				// on, so Datas can hold fewer rows than there are products.
				try
				{
					var model = new GenerateMarketingModel(item.ProLocalId, item.ProductIdentity, item.MinPrice, item.Subject, item.Image);
					// Both slots start from the product's own image, and every row starts ticked.
					model.MarketSourceImage1 = model.MarketSourceimage2 = item.Image;
					model.MarketImage1 = GetImage11(item.Image);
					model.IsSelect = true;
					model.MarketImage2 = GetImage34(item.Image);
					this.Datas.AddForThread(model);
				}
				catch (Exception)
				{

				}
			}
		}

		/// <summary>
		/// 主图
		/// </summary>
		/// <param name="imageUrl"></param>
		public string GetImage11(string imageUrl)
		{
			var imgData = ImageUtility.DownloadImage(imageUrl);
			var imgSize = ImageUtility.GetImageSize(imgData);
			// For example, 600x400 is drawn centred on an 800x800 white canvas at offset (100,
			// 200). The padded file is read back from its path and, being square, is returned as
			// is.
			if (imgSize.Width < 800 || imgSize.Height < 800)
			{
				string path = Path.Combine(directoryName, Guid.NewGuid().ToString() + ".jpg");
				fillImage(imgData, imgSize.Width < 800 ? 800 : imgSize.Width, imgSize.Height < 800 ? 800 : imgSize.Height, imgSize.Width, imgSize.Height, path);
				imgData = ImageUtility.DownloadImage(path);
				imageUrl = path;
				imgSize = ImageUtility.GetImageSize(imgData);
			}
			if (imgSize.Width >= 800 && imgSize.Height >= 800)
			{
				if (imgSize.Width == imgSize.Height)
					return imageUrl;

				// A non-square image with both sides at 800 or more is cut to a square of its
				// shorter side, so 1000x900 becomes 900x900 in a new file.
				int min = new List<int>() { imgSize.Width, imgSize.Height }.Min();
				string path = Path.Combine(directoryName, Guid.NewGuid().ToString() + ".jpg");
				ImageUtility.CutForCustom(imgData, path, min, min);
				return path;
			}
			return null;
		}

		/// <summary>
		/// 3图
		/// </summary>
		public string GetImage34(string imageUrl)
		{
			var imgData = ImageUtility.DownloadImage(imageUrl);
			var imgSize = ImageUtility.GetImageSize(imgData);
			// For example, 600x800 is padded to 750x1000 at offset (75, 100). That is exactly 3:4,
			// so it is returned.
			if (imgSize.Width < 750 || imgSize.Height < 1000)
			{
				string path = Path.Combine(directoryName, Guid.NewGuid().ToString() + ".jpg");
				fillImage(imgData, imgSize.Width < 750 ? 750 : imgSize.Width, imgSize.Height < 1000 ? 1000 : imgSize.Height, imgSize.Width, imgSize.Height, path);
				imgData = ImageUtility.DownloadImage(path);
				imageUrl = path;
				imgSize = ImageUtility.GetImageSize(imgData);
			}
			if (imgSize.Width >= 750 && imgSize.Height >= 1000)
			{
				// The test truncates: for 750x1001, 1001*3/4 gives 750, so it passes without a
				// crop.
				if (imgSize.Width == imgSize.Height * 3 / 4)
					return imageUrl;

				var min = new List<int>() { imgSize.Width, imgSize.Height }.Min();
				string path = Path.Combine(directoryName, Guid.NewGuid().ToString() + ".jpg");
				var width = 0;
				var height = 0;
				// Images wider than 3:4 keep their full height. For example, 1200x1000 becomes
				// 750x1000.
				if (imgSize.Width * 4 > imgSize.Height * 3)
				{
					height = imgSize.Height;
					width = height * 3 / 4;
				}
				else if (imgSize.Height > imgSize.Width)
				{
					// Taller than 3:4 keeps the full width, so 750x1200 becomes 750x1000.
					width = imgSize.Width;
					height = width * 4 / 3;
				}
				ImageUtility.CutForCustom(imgData, path, width, height);
				return path;
			}
			return null;
		}
		/// <summary>
		/// 填充白色背景
		/// </summary>
		private void fillImage(byte[] datas, int width, int height, int sourceWidth, int sourceHeight, string path)
		{
			// The offsets are the total padding on each axis. Halving them centres the source, and
			// an odd total leaves the spare pixel on the right or bottom.
			int offsetWidth = width - sourceWidth;
			int offsetHeight = height - sourceHeight;
			using (var stream = new MemoryStream(datas))
			{
				using (var image = Image.FromStream(stream))
				{
					var size = new System.Drawing.Size(width, height);
					Bitmap bitmap = new Bitmap(size.Width, size.Height);
					using (Graphics graphic = Graphics.FromImage(bitmap))
					{
						// 设置高质量插值法
						graphic.CompositingQuality = CompositingQuality.HighQuality;

						// 设置高质量,低速度呈现平滑程度
						graphic.SmoothingMode = SmoothingMode.HighQuality;

						// 确定图片插值算法。
						graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;

						// //确定图片偏移算法。
						graphic.PixelOffsetMode = PixelOffsetMode.HighQuality;
						//背景白色
						graphic.FillRectangle(System.Drawing.Brushes.White, 0, 0, size.Width, size.Height);

						// The source is drawn at its own size, never scaled.
						graphic.DrawImage(image, offsetWidth / 2, offsetHeight / 2, sourceWidth, sourceHeight);
						using (MemoryStream ms = new MemoryStream())
						{
							bitmap.Save(ms, ImageUtility.GetFormate(FileType.JPG));
							var datas1 = ms.ToArray();
							using (var stream1 = new MemoryStream(ms.ToArray()))
							{
								using (var fs = new FileStream(path, FileMode.Create))
								{
									stream1.WriteTo(fs);
								}
							}
						}
					}
				}
			}
		}

		#region 相应属性

		private bool _isWaiting;

		public bool IsWaiting
		{
			get { return this._isWaiting; }
			set
			{
				// The event fires only on a real change, so assigning the same value again raises
				// nothing.
				if (this._isWaiting != value)
				{
					this._isWaiting = value;
					OnPropertyChanged("IsWaiting");
				}
			}
		}

		private string directoryName;

		private string _waitMessage;

		public string WaitMessage
		{
			get { return this._waitMessage; }
			set
			{
				if (this._waitMessage != value)
				{
					this._waitMessage = value;
					OnPropertyChanged("WaitMessage");
				}
			}
		}

		private ObservableCollection<GenerateMarketingModel> _datas;

		public ObservableCollection<GenerateMarketingModel> Datas
		{
			get { return _datas; }
			set { if (_datas != value) { _datas = value; OnPropertyChanged("Datas"); } }
		}
		#endregion
		/// <summary>
		/// 保存
		/// </summary>
		public void Save(GenerateMarketingModel[] generates)
		{
			int i = 0;
			foreach (var item in generates)
			{
				i++;
				this.WaitMessage = string.Format("正在保存，请稍后...{0}/{1}", i, generates.Length);
				// Each product gets one update carrying both images: Main34 from slot 2 and Main11
				// from slot 1. A cleared slot passes a null Url. An exception stops the loop, and
				// items before it have already been sent.
				this.ProductBLL.UpdateBatchMarktering(item.ProSeqId, item.ProductIdentity, item.MinPrice, new[] { new AriseMarketImageInfo() { ImageType = MarketImageType.Main34, Url = item.MarketImage2 }, new AriseMarketImageInfo() { ImageType = MarketImageType.Main11, Url = item.MarketImage1 } });
			}
		}
	}
}
