/*
 * Code-behind for a WPF product editing control whose displayed content is a ProductViewModel; the
 * handlers turn clicks into edits on the view model's Product (market images, video, SKU batch
 * fields, category mapping, templates, generated titles) or into calls to the view model's save,
 * publish and translate operations. Slow work such as video upload, prohibited-word lookup, title
 * generation, category mapping and keyword refresh goes through ThreadProxy.Execute, with a
 * waiting or loading flag set first and cleared in the callback. Image picking goes through
 * SelectImageHelper or is forwarded to the SelectOnlineBankImage event for an outer listener to
 * fill. Several helpers walk the visual tree to move focus between text boxes, close popups or
 * find the popup around a translate link.
 */
using GTA.AliTranslate.SdkModel;
using JSON.GTA.Ali.Controls;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.ViewModel;
using JSON.GTA.Choice.Views;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Editor;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace JSON.GTA.Choice.Controls
{
	public partial class Product : UserControl
	{
		/// <summary>
		/// Shared state for every handler: it is set once in the private constructor and also
		/// becomes the control's Content.
		/// </summary>
		readonly ProductViewModel _viewModel;

		#region - constructors -
		/// <summary>
		/// Same as Product(false).
		/// </summary>
		public Product()
			: this(false)
		{

		}

		/// <summary>
		/// The shop is read from AppContext when the control is constructed.
		/// </summary>
		public Product(bool isNew)
			: this(new ProductViewModel(isNew, AppContext.CurrentShop))
		{
		}

		public Product(ChoiceProductInfo product)
			: this(new ProductViewModel(product, AppContext.CurrentShop))
		{

		}

		/// <summary>
		/// Only sets the view model flag; anything the flag drives comes from the view model and
		/// its bindings.
		/// </summary>
		public void EditProduct()
		{
			_viewModel.IsEditProduct = true;
		}

		/// <summary>
		/// Each public constructor ends up here. InitializeComponent runs first, then Content is
		/// replaced by the view model object, so the control shows the view model through whatever
		/// template resolves for it.
		/// </summary>
		private Product(ProductViewModel viewModel)
		{
			this.InitializeComponent();

			this.Content = this._viewModel = viewModel;
		}
		#endregion

		/// <summary>
		/// LocalId, IsUpdate and UpdateTime pass straight through to the view model with no extra
		/// logic.
		/// </summary>
		public int LocalId
		{
			get { return this._viewModel.LocalId; }
			set
			{
				this._viewModel.LocalId = value;
			}
		}

		public bool IsUpdate
		{
			get { return this._viewModel.IsUpdate; }
			set { this._viewModel.IsUpdate = value; }
		}
		public DateTime UpdateTime
		{
			get { return this._viewModel.UpdateTime; }
			set { this._viewModel.UpdateTime = value; }
		}

		#region - events -
		public event EventHandler<SelectImageEventArgs> SelectOnlineBankImage;
		/// <summary>
		/// The same args object goes to the subscribers, so callers read Cancel and Images back
		/// from it afterwards. With no subscriber nothing is set and the args keep their initial
		/// values.
		/// </summary>
		private void OnSelectOnlineBankImage(SelectImageEventArgs e)
		{
			if (this.SelectOnlineBankImage != null)
				this.SelectOnlineBankImage(this, e);
		}

		#endregion
		private void OpenExplain_Click(object sender, RoutedEventArgs e)
		{
			WebUtility.OpenUrl("https://sell.aliexpress.com/zh/__pc/post_image_127468002.htm?spm=5261.product_publish.0.0.531654b2Zwgya0");
		}
		private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
		{
			JSON.GTA.Utilities.ImageUtility.SaveAs((sender as MenuItem).Tag?.ToString());
		}
		private void CopyText_Click(object sender, RoutedEventArgs e)
		{
			JSON.GTA.Utilities.ClipboardUtility.SetText((sender as MenuItem).Tag?.ToString());
		}
		
		/// <summary>
		/// The button Tag carries the market image kind ("1" or "2") and is passed on as
		/// AddMainImagesImg's ImageType.
		/// </summary>
		private void Add_marketing_Click(object sender, RoutedEventArgs e)
		{
			var Tag = (sender as Button).Tag.ToString();
			AddImagesS(JSON.GTA.Entity.SelectImageType.Local, Tag);
		}
		/// <summary>
		/// Same as Add_marketing_Click but picks from online images.
		/// </summary>
		private void Add_marketing1_Click(object sender, RoutedEventArgs e)
		{
			var Tag = (sender as Button).Tag.ToString();
			AddImagesS(JSON.GTA.Entity.SelectImageType.Online, Tag);
		}
		/// <summary>
		/// Measures the chosen image and accepts it only if it suits the requested slot; on success
		/// it sets the Url of the first market image entry of that kind and returns. Examples:
		/// 1000x1000 for "2" passes; 750x1000 for "1" gives 0.75 and passes; 700x1000 for "1" gives
		/// 0.7 and falls through to the size message. Any other tag always ends at the message.
		/// </summary>
		private void AddMainImagesImg(string absoluteUri, JSON.GTA.Entity.SelectImageType type,string ImageType)
		{
			MobileDetailForImageItem marketImage = new MobileDetailForImageItem();
			marketImage = MobileDetailForImageItem.GetImageSize(new Uri(absoluteUri), type);
			if (ImageType == "2")
			{
				//长度宽度1:1并且尺寸必须大于或等于800
				if (marketImage.Height == marketImage.Width && marketImage.Width >= 800)
				{
					// Precondition: MarketImageList must already hold an entry of this kind,
					// otherwise FirstOrDefault returns null and the Url assignment throws.
					_viewModel.Product.MarketImageList.FirstOrDefault(o => o.ImageType == Entity.ChoiceMarketImageType.ImageOK).Url = absoluteUri;
					return;
				}
			}
			else if (ImageType == "1")
			{
				//长度宽度比率3:4并且尺寸必须大于或等于750*1000
				if (((double)marketImage.Width / (double)marketImage.Height) == 0.75 && marketImage.Width >= 750)
				{
					_viewModel.Product.MarketImageList.FirstOrDefault(o => o.ImageType == Entity.ChoiceMarketImageType.三合一图片).Url = absoluteUri;
					return;
				}
			}
			MessageBoxHelper.ShowMessage("所选的图片不符合需要的尺寸");
		}
		/// <summary>
		/// Builds the selection args for the current shop. A local pick uses the file dialog
		/// helper; an online pick offers the product's own images and requests one. Cancel is true
		/// when the helper returns false.
		/// </summary>
		private void AddImagesS(JSON.GTA.Entity.SelectImageType type,string tag)
		{
			var e = new JSON.GTA.Entity.SelectImageUriEventArgs(AppContext.CurrentShop, type);
			IEnumerable<Uri> uris = null;
			if (e.Type == JSON.GTA.Entity.SelectImageType.Local)
			{
				e.Cancel = !SelectImageHelper.SelectLocalImages(out uris, true, true, false);
			}
			else
				e.Cancel = !SelectImageHelper.NewSelectOnlineImages(() => { return _viewModel.Product.GetImages(); }, AppContext.CurrentShop, out uris, true, 1, SelectImageType.Online);

			e.Images = uris;
			if (!e.Cancel)
			{
				if (e.Images != null)
				{
					// Only the first selected URI is used; the loop breaks after one.
					foreach (var item in e.Images)
					{
						AddMainImagesImg(item.AbsoluteUri, type,tag);
						break;
					}
				}
			}
		}
		/// <summary>
		/// The hyperlink Tag is compared with the numeric value of ImageType as a string, so a Tag
		/// of "3" matches entries whose enum value is 3. Each match opens the white-background
		/// dialog for its URL.
		/// </summary>
		private void WhiteImage_Click(object sender, RoutedEventArgs e)
		{
			var Tag = (sender as Hyperlink).Tag.ToString();
			List<ChoiceMarketImageInfo> list = new List<ChoiceMarketImageInfo>(_viewModel.Product.MarketImageList);
			foreach (var item in list)
			{
				if (((byte)item.ImageType).ToString() == Tag)
				{
					JSON.GTA.ControlLibrary.MelroDex.PicturesOfWhite picturesOfWhite = new JSON.GTA.ControlLibrary.MelroDex.PicturesOfWhite(new List<JSON.GTA.ControlLibrary.MelroDex.ImagesData>() { new JSON.GTA.ControlLibrary.MelroDex.ImagesData(item.Url) });
					if (picturesOfWhite.ShowDialog() == true)
					{
						var dataNew = picturesOfWhite.Datas.FirstOrDefault(o => o.ImageUrl == item.Url);
						// The URL is replaced only when the dialog returns a non-blank OpaqueUrl
						// and reports Success for that image.
						if (dataNew != null && !string.IsNullOrWhiteSpace(dataNew.OpaqueUrl) && dataNew.Type == ImageTpye.Success)
						{
							item.Url = dataNew.OpaqueUrl;
						}
					}
				}
			}
			// Items were changed in place; the list is turned into a new array and assigned back,
			// so the MarketImageList setter runs.
			_viewModel.Product.MarketImageList = list.ToArray();
		}
		/// <summary>
		/// Matching entries keep their slot and only lose their Url, so the slot stays in
		/// MarketImageList.
		/// </summary>
		private void Delete2_Click(object sender, RoutedEventArgs e)
		{
			var Tag = (sender as Hyperlink).Tag.ToString();
			List<ChoiceMarketImageInfo> list = new List<ChoiceMarketImageInfo>(_viewModel.Product.MarketImageList);
			foreach (var item in list)
			{
				if (((byte)item.ImageType).ToString() == Tag)
				{
					item.Url = null;
				}
			}
			_viewModel.Product.MarketImageList = list.ToArray();
		}
		private void LocalUpload_Click(object sender, RoutedEventArgs e)
		{
			var openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "自定义文件(*.wmv;*.avi;*.mpg;*.mpeg;*.3gpp;*.mov;*.m4v;*.mp4;*.m4vy;*.mkvy;*.f4v;*.m2t;*.mts;*.rmvb;*.vob)|*.wmv;*.avi;*.mpg;*.mpeg;*.3gpp;*.mov;*.m4v;*.mp4;*.m4vy;*.mkvy;*.f4v;*.m2t;*.mts;*.rmvb;*.vob|所有文件(*.*)|*.*";
			openFileDialog.Multiselect = false;
			if (openFileDialog.ShowDialog() == true)
			{
				var file = File.ReadAllBytes(openFileDialog.FileName);
				// The limit is counted in whole KB: a 150 MB file is 153600 KB, which is more than
				// 102400, so it is rejected. The whole file has already been read into memory at
				// this point.
				if ((file.Length / 1024) > 1024 * 100)
				{
					MessageBoxHelper.ShowMessage("本地文件不能大于100M");
					return;
				}
				// When the IsEmptyAndGreaterThanZero check fails the file is treated as
				// zero-length and no upload starts.
				if (file.IsEmptyAndGreaterThanZero())
				{
					var Uid = System.Guid.NewGuid(); //uuid
					var sufix = Path.GetExtension(openFileDialog.FileName); //文件后缀,例如 .jpg 
					// The upload key is the account id (the account's own id for a main account,
					// otherwise the online account's ParentId), a slash, a new GUID and the
					// original extension, e.g. "123/<guid>.mp4".
					var url = (AppContext.IsMainAccount ? AppContext.AccountId : AppContext.OnlineAccount.ParentId) + "/" + Uid.ToString() + sufix; //上传路径拼接结果
					_viewModel.OnIsWaiting(true);
					// The key is passed both as the upload argument and as the callback tag, so
					// VideoCallbackMethod can store it after the upload.
					ThreadProxy.Execute(_viewModel._productBLL.Video, file, url, VideoCallbackMethod, url);
				}
				else
				{
					MessageBoxHelper.ShowMessage("本地文件为0M");
				}
			}
		}
        /// <summary>
        /// Clears the waiting state before any branch so it ends on error, failure and success
        /// alike. Result must be a bool from the Video call. On success the product holds one video
        /// whose VideoUrl is the bare upload key, not a full URL.
        /// </summary>
        private void VideoCallbackMethod(ThreadProxyCallbackResult result)
        {
			_viewModel.OnIsWaiting(false);
			if (result.HasError)
			{
				MessageBoxHelper.ShowMessage(result.Error.Message);
				return;
			}
			if ((bool)result.Result)
				_viewModel.Product.VideoInfos = new ChoiceProductVideoInfo[] { new ChoiceProductVideoInfo() { VideoUrl = result.Tag.ToString() } };
			else
				MessageBoxHelper.ShowMessage("上传本地视频失败,请重试");
		}

		/// <summary>
		/// A confirmed network dialog replaces any existing videos with a single entry.
		/// </summary>
		private void NetworkToUpload_Click(object sender, RoutedEventArgs e)
		{
			var videoUpload = new VideoUpload();
			if (videoUpload.ShowDialog() == true)
			{
				_viewModel.Product.VideoInfos = new ChoiceProductVideoInfo[] { new ChoiceProductVideoInfo() { VideoUrl = videoUpload.VideoUrl } };
			}
		}

		private void VideoInfo_Click(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// Only the first video is used. A value without "http" is treated as an identifier, such
		/// as the key stored by VideoCallbackMethod, and appended to a media service query before
		/// it is opened.
		/// </summary>
		private void Play_Click(object sender, RoutedEventArgs e)
		{
			if (_viewModel.Product.VideoInfos.IsEmptyAndGreaterThanZero())
			{
				if (!string.IsNullOrWhiteSpace(_viewModel.Product.VideoInfos[0]?.VideoUrl))
				{
					var uri = _viewModel.Product.VideoInfos[0].VideoUrl;
					if (!uri.Contains("http"))
					{
						uri = "https://media.example/api/Image/OssVideo?taskType=ae-video&videoIdentity=" + uri;
					}
					WebUtility.OpenUrl(uri);
					return;
				}
			}
			MessageBoxHelper.ShowMessage("视频链接为空");
		}

		private void Download_Click(object sender, RoutedEventArgs e)
		{
			if (_viewModel.Product.VideoInfos.IsEmptyAndGreaterThanZero())
			{
				if (!string.IsNullOrWhiteSpace(_viewModel.Product.VideoInfos[0]?.VideoUrl))
				{
					var uri = _viewModel.Product.VideoInfos[0].VideoUrl;
					if (!uri.Contains("http"))
					{
						uri = "https://media.example/api/Image/OssVideo?taskType=ae-video&videoIdentity=" + uri;
					}
					var videoExtension = ".mp4";
					// The extension is taken from the final URL when it is between one and five
					// characters, dot included: ".../a.mov" keeps ".mov", while no extension falls
					// back to ".mp4".
					var extension = Path.GetExtension(uri);
					if (!string.IsNullOrEmpty(extension) && extension.Length <= 5)
					{
						videoExtension = extension;
					}
					var dialog = new Microsoft.Win32.SaveFileDialog();
					if (dialog.ShowDialog() == true)
					{
						// The extension is always appended to the name the user chose.
						var fileName = dialog.FileName + videoExtension;
						// The download runs on the calling thread with a 5 second timeout and is
						// copied in 1 KB chunks until Read returns 0.
						var req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(uri);
						req.Timeout = 5000;
						var response = req.GetResponse();
						var stream = response.GetResponseStream();
						Stream outStream = new FileStream(fileName, FileMode.Create);
						byte[] b = new byte[1024];
						int c = stream.Read(b, 0, b.Length);
						while (c > 0)
						{
							outStream.Write(b, 0, c);
							c = stream.Read(b, 0, b.Length);
						}
						stream.Close();
						stream.Dispose();
						outStream.Close();
						if(MessageBoxHelper.ConfirmYesNo("是否打开视频")){
							ProcessHelper.OpenFile(fileName);
						}
					}
				}
			}
		}

		private void Delete_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.Product.VideoInfos = null;
		}

		/// <summary>
		/// Assumes VideoInfos holds at least one entry; with null or empty VideoInfos the index
		/// throws.
		/// </summary>
		private void CopyId_Click(object sender, RoutedEventArgs e)
		{
			ClipboardUtility.SetText(_viewModel.Product.VideoInfos[0].MediaId.ToString());
			MessageBoxHelper.ShowMessage("复制成功");
		}

		/// <summary>
		/// Same precondition as CopyId_Click; copies the first video's poster URL.
		/// </summary>
		private void CopyUrl_Click(object sender, RoutedEventArgs e)
		{
			ClipboardUtility.SetText(_viewModel.Product.VideoInfos[0].PosterUrl);
			MessageBoxHelper.ShowMessage("复制成功");
		}
		private void Copy_Click(object sender, RoutedEventArgs e)
		{
			//进行复制操作
			ClipboardUtility.SetText(_viewModel.Product.ErrorMessage);
		}
		private void Reset_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.ResetProduct();
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.IsUpdate = false;
		}
		/// <summary>
		/// 查询违禁词
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckProhibitedWordss_Click(object sender, RoutedEventArgs e)
		{
			// Only errors are reported from the callback; any other result of the lookup is left
			// to the BLL and view model.
			_viewModel.OnIsWaiting(true, "正在查询违禁词...");
			ThreadProxy.Execute(_viewModel._productBLL.FindAeProductProhibitedWordss, _viewModel.Product, (result) =>
			{
				_viewModel.OnIsWaiting(false);
				if (result.HasError)
				{
					MessageBoxHelper.ShowMessage(result.Error.Message);
					return;
				}
			});
		}
		/// <summary>
		/// Save, publish, save-as and draft buttons only delegate to the matching view model
		/// operation.
		/// </summary>
		private void Save_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.ProductSave();
		}

		private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.ProductSaveAndReleaseExecuted();
		}

		private void SaveAs_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.SaveAsProduct();
		}

		private void SaveDrafts_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.SaveDrafts();
		}

		/// <summary>
		/// The Tag picks what TranslateAll translates. ReadData runs first so the remaining
		/// character count pushed to the open translate panel is the reloaded value.
		/// </summary>
		private void TranslateAll_Click(object sender, RoutedEventArgs e)
		{
			var Tag = ((Hyperlink)sender).Tag.ToString();
			_viewModel.TranslateAll(Tag);
			AppContext.ReadData();
			if (_viewModel.ShowTranslateShopViewModel != null)
			{
				_viewModel.ShowTranslateShopViewModel.CharactersRemaining = AppContext.CharactersRemaining;
			}
		}

		private void Synchronous_Click(object sender, RoutedEventArgs e)
		{
			_viewModel.DownloadProduct();
		}

		#region - HtmlEditor Event -

		private void GeneratedDescription_Click(object sender, RoutedEventArgs e)
		{
		}

		private void Setting_Click(object sender, RoutedEventArgs e)
		{
		}

		private void TranslateMobile_Click(object sender, RoutedEventArgs e)
		{

		}

		private void TranslateMobileImage_Click(object sender, RoutedEventArgs e)
		{

		}

		private void PrettyPictures_Click(object sender, RoutedEventArgs e)
		{

		}

		private void Hyperlinks_Click(object sender, RoutedEventArgs e)
		{
		}

		private void _viewModel_IsShowProgressBar(object sender, Ali.ViewModels.IsShowProgressBarEventArgs e)
		{
			// Progress events from the view model are shown on whichever window hosts this
			// control.
			ProgressBarHelper.SetIsShowProgressBar(e.IsShow, Window.GetWindow(this));
		}

		private void _viewModel_ProgressMessage(object sender, Ali.ViewModels.ProgressMessageEventArgs e)
		{
			ProgressBarHelper.SetProgressMessage(e.Message, Window.GetWindow(this));
		}

		/// <summary>
		/// Bridges the HTML editor's args type to the SelectImageEventArgs used by
		/// SelectOnlineBankImage. Cancel is copied back, and on success every image is completed
		/// and parsed as an absolute URI; strings that do not parse are dropped.
		/// </summary>
		private void HtmlEditor_SelectOnlineBankImage(object sender, JSON.GTA.Entity.SelectImageUriEventArgs e)
		{
			var ee = new Ali.Entity.SelectImageEventArgs(e.CurrentShop, e.Type);
			OnSelectOnlineBankImage(ee);

			e.Cancel = ee.Cancel;

			if (!ee.Cancel)
			{
				Uri uri;
				var urls = new List<Uri>();
				foreach (var item in ee.Images)
				{
					if (Uri.TryCreate(item.CompletionUri(), UriKind.Absolute, out uri))
					{
						urls.Add(uri);
					}
				}
				e.Images = urls;
			}
		}

		private void SelectTemplate(object sender, RoutedEventArgs e)
		{
		}

		private void editor_InsertWedget(object sender, InsetHtmlEventArgs e)
		{
		}

		private void editor_InsertLocalWedget(object sender, InsetHtmlEventArgs e)
		{
		}

		private void editor_InsertLocalWedgetNew(object sender, InsetHtmlEventArgs e)
		{
		}

		private void editor_InsertLocalProduct(object sender, InsetHtmlEventArgs e)
		{
		}

		private void editor_Translate(object sender, EventArgs e)
		{

		}

		#endregion

		#region - Subject  Event -

		private void EditSubject_Click(object sender, RoutedEventArgs e)
		{
		}

		private void SelfActionSubjectSetting_Click(object sender, RoutedEventArgs e)
		{
			new SelfActionSubjectSetting().ShowDialog();
		}

		private void SelfActionSubject_Click(object sender, RoutedEventArgs e)
		{
			#region - 自动生成标题发起的验证 - 

			// A category is needed because the category attribute part of the title reads
			// attributes of the chosen category.
			if (this._viewModel.Product.CategoryId <= 0)
			{
				MessageBoxHelper.ConfirmYesNo("自动生成标题需先在产品属性中选择类目！");
				return;
			}

			#endregion - 自动生成标题发起的验证 - 

			this._viewModel.OnIsWaiting(true);
			// The title is built on a background thread and written to Subject in the callback; a
			// thrown exception reaches the callback as HasError.
			ThreadProxy.Execute(() =>
			{
				//获取
				var types = SelfActionSubjectSetting.GetSubjectSettingTypes();
				var title = string.Empty;
				Random ra = new Random();//随机数
				// With no saved settings, all four parts are used: brand, trending words, soaring
				// words and category attributes.
				if (types == null)
				{

					types = new[] { SubjectSettingType.品牌名称, SubjectSettingType.趋势关键词, SubjectSettingType.飙升关键词, SubjectSettingType.类目属性 };
				}
				//随机数的次数
				int count = 0;
				while (true)
				{
					//趋势关键词
					if (types.Contains(SubjectSettingType.趋势关键词))
					{
						if (_viewModel.Trendingsearchs.Count > 0)
						{
							var trendingsearchs = _viewModel.Trendingsearchs;
							if (_viewModel.IsLanguagesEn)
							{
								trendingsearchs = trendingsearchs.Where(o => o.Languages == "EN").ToList();
							}
							//待随机的集合
							List<int> result = new List<int>();
							// Indices are drawn at random and repeats rejected, so the loop visits
							// each keyword once in random order. A keyword is appended while the
							// title stays within 40 characters: with a 35-character title, an
							// 8-character word makes 43 and ends the loop.
							while (result.Count != trendingsearchs.Count)
							{
								int nextNumber = ra.Next(0, trendingsearchs.Count);
								if (!result.Contains(nextNumber))
								{
									var item = trendingsearchs[nextNumber];
									result.Add(nextNumber);
									//随机到的值看看是否已经超过40
									if (title.Length + item.Keyword.Length > 40)
										break;
									title += $"{item.Keyword} ";
								}
							}
						}
					}
					//飙升词
					if (types.Contains(SubjectSettingType.飙升关键词))
					{
						if (_viewModel.SoaringWords.Count > 0)
						{
							var soarigWords = _viewModel.SoaringWords;
							if (_viewModel.IsLanguagesEn)
							{
								soarigWords = soarigWords.Where(o => o.Languages == "EN").ToList();
							}
							//待随机的集合
							List<int> result = new List<int>();
							// Soaring words are appended while the total stays within 70. A word
							// that does not fit is skipped while the title is 60 characters or
							// less, and ends the loop once it is longer: a 62-character title with
							// a 10-character word stops, while a 55-character title with a
							// 20-character word only skips it.
							while (result.Count != soarigWords.Count)
							{
								int nextNumber = ra.Next(0, soarigWords.Count);
								if (!result.Contains(nextNumber))
								{
									result.Add(nextNumber);
									var item = soarigWords[nextNumber];
									//随机到的值看看是否已经超过70,否则退出
									if ((title.Length + item.Keyword.Length) <= 70)
										title += $"{item.Keyword} ";
									else if (title.Length > 60)
										break;
								}
							}

						}
					}
					//品牌名称
					if (types.Contains(SubjectSettingType.品牌名称))
					{
						// The brand is attribute id 2; its English value name is put at the front
						// of the title. AttributeValue and Names must be non-null here.
						if (_viewModel.Product.PropertyList.FirstOrDefault(o => o.AttrId == 2) != null)
						{
							title = (_viewModel.Product.PropertyList.FirstOrDefault(o => o.AttrId == 2)).AttributeValue.Names.NameEn + " " + title;
						}
					}
					//获取商品属性
					if (types.Contains(SubjectSettingType.类目属性))
					{
						if (_viewModel.Product.PropertyList.IsEmptyAndGreaterThanZero())
						{
							// Required attributes come first because OrderByDescending puts true
							// before false. The brand (id 2) is skipped since it is already in
							// front, and a value is added only while the title stays under 128
							// characters.
							foreach (var property in _viewModel.BasicAttributes.OrderByDescending(o => o.Required))
							{
								var pp = _viewModel.Product.PropertyList.FirstOrDefault(o => o.AttrId == property.Id);
								if (pp != null && pp.AttrId != 2 && pp.AttributeValue != null && (title.Length + pp.AttributeValue.Names.NameEn.Length) < 128)
								{
									title += pp.AttributeValue.Names.NameEn + " ";
								}
							}
						}
					}

					if (!string.IsNullOrEmpty(title) || _viewModel._productBLL.Datas.FirstOrDefault(o => o.Subject?.Trim() == title?.Trim()) == null)
						break;
					//最多随机三次
					if (count >= 3)
					{
						throw new Exception("生成失败,请重试");
					}
					//随机次数加1
					count = count + 1;
				}
				return title;
			}, (result) =>
			{
				_viewModel.OnIsWaiting(false);
				if (result.HasError)
				{
					MessageBoxHelper.ShowMessage(result.Error.Message);
					return;
				}
				this._viewModel.Product.Subject = result.Result.ToString();
			});

		}

		#endregion
		/// <summary>
		/// The image button's Tag holds the PopupContentControl to open.
		/// </summary>
		private void ImageButton_Click(object sender, RoutedEventArgs e)
		{
			(((ImageButton)sender).Tag as PopupContentControl).OpenPopup(true);
		}
		private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// The tooltip shows the current character count and is updated on every change.
			var text = ((TextBox)sender).Text.ToString();
			((TextBox)sender).ToolTip = string.Format("已输入{0}字符", text.Length);
		}
		/// <summary>
		/// Local and online picks are answered here as absolute URI strings. Any other type is
		/// forwarded to SelectOnlineBankImage so an outer listener fills Images and Cancel.
		/// </summary>
		private void productImages_SelectImage(object sender, SelectImageEventArgs e)
		{
			if (e.Type == SelectImageType.Local)
			{
				IEnumerable<Uri> uris;
				e.Cancel = !SelectImageHelper.SelectLocalImages(out uris, true, true, true);
				if (!e.Cancel)
					e.Images = from item in uris select item.AbsoluteUri;
			}
			else if (e.Type == SelectImageType.Online)
			{
				IEnumerable<Uri> uris;
				e.Cancel = !SelectImageHelper.SelectOnlineImages(out uris, true);
				if (!e.Cancel)
					e.Images = from item in uris select item.AbsoluteUri;
			}
			else
			{
				OnSelectOnlineBankImage(e);
			}
		}

		private void BatchSkuPriceAndStock_Click(object sender, RoutedEventArgs e)
		{
			new BatchEditPriceAndStock(this._viewModel.Product).ShowDialog();
		}
		#region - set sku block image event -

		private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The Tag holds the SKU property whose custom image is set. The picker offers the
			// product's images with a limit of one, and only the first returned URL is used.
			var property = (sender as FrameworkElement).Tag as AliProductSkuProperty;

			var site = new ControlLibrary.NewAddImages(() =>
			{
				return _viewModel.Product.GetImages();
			}, _viewModel.CurrentShop, 1, JSON.GTA.Entity.SelectImageType.Local, false);

			if (site.ShowDialog() == true)
			{
				property.CustomImage = AliProductImage.Create(site.ImageUrls.FirstOrDefault());
			}
		}

		private void CopyImage_Click(object sender, RoutedEventArgs e)
		{
			// Assumes the property already has a CustomImage; the message reflects whether setting
			// the clipboard reported success.
			if (JSON.GTA.Utilities.ClipboardUtility.SetText((sender as Hyperlink).Tag.As<AliProductSkuProperty>().CustomImage.ImageUri))
				UserInterfaceFactory.Message.ShowMessage("复制成功");
			else
				UserInterfaceFactory.Message.ShowMessage("复制失败，请重试！");
		}

		private void DeleteImage_Click(object sender, RoutedEventArgs e)
		{
			(sender as Hyperlink).Tag.As<AliProductSkuProperty>().CustomImage = null;
		}

		/// <summary>
		/// Same as Image_MouseLeftButtonDown, started from a hyperlink on an existing image.
		/// </summary>
		private void ReplaceImage_Click(object sender, RoutedEventArgs e)
		{
			var property = (sender as Hyperlink).Tag as AliProductSkuProperty;
			var site = new ControlLibrary.NewAddImages(() =>
			{
				return _viewModel.Product.GetImages();
			}, _viewModel.CurrentShop, 1, JSON.GTA.Entity.SelectImageType.Local, false);

			if (site.ShowDialog() == true)
			{
				property.CustomImage = AliProductImage.Create(site.ImageUrls.FirstOrDefault());
			}
		}

		#endregion
		/// <summary>
		/// 按回车自动下一个的文本框
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_PreviewKeyDown1(object sender, KeyEventArgs e)
		{
			// The sender is a Border wrapping the TextBox. Three parents up, where the first must
			// be a Grid, gives the container that is searched in visual order. After the sender is
			// passed, the next TextBox with the same Name gets focus, which moves to the same
			// field in the following row. isFocus is reset so only one box is focused.
			if (e.Key == Key.Return)
			{
				bool isFocus = false;
				var borderParent = sender as Border;
				var tetxVal = borderParent.Child as TextBox;
				var parent = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(borderParent) as Grid));
				foreach (var item in FindChildren<TextBox>(parent))
				{
					if (isFocus && item.Name == tetxVal.Name)
					{
						item.Focus();
						// SelectAll comes last, so the whole text ends up selected.
						item.SelectionStart = item.Text.Length;
						item.SelectAll();
						isFocus = false;
					}
					else if (item == tetxVal)
					{
						isFocus = true;
					}
				}
			}
		}

		/// <summary>
		/// Finds all children of a given type in the visual tree. 
		/// </summary>
		/// <param name="parent">The parent whose descendants are searched.</param>
		/// <typeparam name="T">The type of the queried items.</typeparam>
		/// <returns>All descendants that match the submitted type parameter.</returns>
		public IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : class
		{
			// Depth-first and lazy: each child is yielded before its own descendants, which gives
			// the visual order the Enter-key handlers rely on.
			int count = VisualTreeHelper.GetChildrenCount(parent);
			if (count > 0)
				for (int i = 0; i < count; i++)
				{
					DependencyObject child = VisualTreeHelper.GetChild(parent, i);
					if (child is T)
						yield return child as T;
					foreach (var item in FindChildren<T>(child))
						yield return item;
				}
		}

		/// <summary>
		/// 按回车自动下一个的文本框
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Same as TextBox_PreviewKeyDown1, but the sender is the TextBox itself, so the climb
			// starts from it.
			if (e.Key == Key.Return)
			{
				bool isFocus = false;
				var tetxVal = sender as TextBox;
				var parent = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(tetxVal) as Grid));
				foreach (var item in FindChildren<TextBox>(parent))
				{
					if (isFocus && item.Name == tetxVal.Name)
					{
						item.Focus();
						item.SelectionStart = item.Text.Length;
						item.SelectAll();
						isFocus = false;
					}
					else if (item == tetxVal)
					{
						isFocus = true;
					}
				}
			}
		}
		private void ItemsControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

		}
		private void weight_Click(object sender, RoutedEventArgs e)
		{
			List<string> skuLabels = new List<string>();
			List<string> weights = new List<string>();
			foreach (var item in this._viewModel.Product.SkuPriceList)
			{
				if (item.SkuPropertyList.IsEmptyAndGreaterThanZero())
				{
					skuLabels.Add(string.Join("-", item.SkuPropertyList.Select(o => o.AttrValue)));
				}
				else
				{
					skuLabels.Add("");
				}
				weights.Add(item.PackagWeight.ToString());
			}
			var batchUpdate = new BatchUpdate(skuLabels.ToList(), weights.ToList(), true);
			if (batchUpdate.ShowDialog() == true)
			{
				var newData = batchUpdate.ContentText;
				int index = 0;
				foreach (var item in this._viewModel.Product.SkuPriceList)
				{
					if (index == newData.Count())
					{
						item.PackagWeight = 0;
						continue;
					}
					item.PackagWeight = newData[index].ToDouble(0d);
					index++;
				}
			}
		}
		/// <summary>
		/// The dialog's one height, length and width are applied to every SKU; text that does not
		/// parse becomes 0.
		/// </summary>
		private void volume_Click(object sender, RoutedEventArgs e)
		{
			var batchUpdate = new BatchEditPackageSize();
			if (batchUpdate.ShowDialog() == true)
			{
				foreach (var item in this._viewModel.Product.SkuPriceList)
				{
					item.PackageHeight = batchUpdate.PackageHeight.Text.ToDouble(0d);
					item.PackageLength = batchUpdate.PackageLength.Text.ToDouble(0d);
					item.PackageWidth = batchUpdate.PackageWidth.Text.ToDouble(0d);
				}
			}

		}
		/// <summary>
		/// Same flow as weight_Click for supply price. Values are rounded to two decimals by
		/// ToRound, and SKUs past the returned lines get 0.
		/// </summary>
		private void supplyPrice_Click(object sender, RoutedEventArgs e)
		{
			List<string> skuLabels = new List<string>();
			List<string> supplyPrices = new List<string>();
			foreach (var item in this._viewModel.Product.SkuPriceList)
			{
				if (item.SkuPropertyList.IsEmptyAndGreaterThanZero())
				{
					skuLabels.Add(string.Join("-", item.SkuPropertyList.Select(o => o.AttrValue)));
				}
				else
				{
					skuLabels.Add("");
				}
				supplyPrices.Add(item.SupplyPrice.ToString());
			}
			var batchUpdate = new BatchUpdate(skuLabels.ToList(), supplyPrices.ToList(), true);
			if (batchUpdate.ShowDialog() == true)
			{
				var newData = batchUpdate.ContentText;
				int index = 0;
				foreach (var item in this._viewModel.Product.SkuPriceList)
				{
					if (index == newData.Count())
					{
						item.SupplyPrice = 0;
						continue;
					}
					item.SupplyPrice = newData[index].ToDouble(0d).ToRound(2);
					index++;
				}
			}
		}
		private void stock_Click(object sender, RoutedEventArgs e)
		{
		}
		/// <summary>
		/// Same flow for SKU codes; the text is kept as entered, and SKUs past the returned lines
		/// get a null code.
		/// </summary>
		private void sku_Click(object sender, RoutedEventArgs e)
		{
			List<string> skuLabels = new List<string>();
			List<string> skuCodes = new List<string>();
			foreach (var item in this._viewModel.Product.SkuPriceList)
			{
				if (item.SkuPropertyList.IsEmptyAndGreaterThanZero())
				{
					skuLabels.Add(string.Join("-", item.SkuPropertyList.Select(o => o.AttrValue)));
				}
				else
				{
					skuLabels.Add("");
				}
				skuCodes.Add(item.SkuCode);
			}
			var batchUpdate = new BatchUpdate(skuLabels.ToList(), skuCodes.ToList(), true);
			if (batchUpdate.ShowDialog() == true)
			{
				var newData = batchUpdate.ContentText;
				int index = 0;
				foreach (var item in this._viewModel.Product.SkuPriceList)
				{
					if (index == newData.Count())
					{
						item.SkuCode = null;
						continue;
					}
					item.SkuCode = newData[index];
					index++;
				}
			}
		}
		/// <summary>
		/// The generator window is owned by the hosting window; with no SKUs only the message is
		/// shown.
		/// </summary>
		private void AutoSku_Click(object sender, RoutedEventArgs e)
		{
			var product = this._viewModel.Product;
			if (product != null)
			{

				if (product.SkuPriceList.IsEmptyAndGreaterThanZero())
				{
					var childWindow = new AutoBuildSkuCode(product);
					childWindow.Owner = Window.GetWindow(this);
					childWindow.ShowDialog();
					return;
				}
				UserInterfaceFactory.Message.ShowMessage("规格为空");
			}
		}

		/// <summary>
		/// The Tag must be a boxed long above 0, otherwise the message is shown. When the mapping
		/// records include this platform category, attributes are mapped on a background thread:
		/// the property lookup is attached, values are mapped, the mapping is written back,
		/// attributes are applied to the product and UpdateCurrency is called with 0. Otherwise
		/// only CategoryId is set.
		/// </summary>
		private void Ok_Click(object sender, RoutedEventArgs e)
		{
			long categoryId;
			var Tag = ((Button)sender).Tag;
			if (Tag is long)
			{
				categoryId = (long)Tag;
				if (categoryId > 0)
				{
					if (this._viewModel.Product.CaptureMappingInfo.CategoryMapRecords.IsEmptyAndGreaterThanZero() && this._viewModel.Product.CaptureMappingInfo.CategoryMapRecords.Contains(s=>s.MapPlatformId==categoryId))
					{
						var selectCategory = this._viewModel.Product.CaptureMappingInfo.CategoryMapRecords.FirstOrDefault(s => s.MapPlatformId == categoryId);
						this._viewModel.IsWaiting = true;
						this._viewModel.WaitMessage = "正在加载类目匹配记录，请稍后...";
						ThreadProxy.Execute(() =>
						{
							var mapInfo = this._viewModel.Product.CaptureMappingInfo;
							mapInfo.GetTargetProperties = this.GetProperty;

							JSON.GTA.CaptureData.AIMapping.MappingManager.GetPropertyValueMap(mapInfo, selectCategory);

							this._viewModel.Product.CaptureMappingInfo = mapInfo;
							JSON.GTA.Choice.ViewModel.ProductImport.SetProductAttr(this._viewModel.Product, mapInfo,_viewModel._productBLL);

							_viewModel._productBLL.UpdateCurrency(this._viewModel.Product, 0);

						}, result =>
						{
							this._viewModel.IsWaiting = false;
							this._viewModel.WaitMessage = string.Empty;
							if (result.HasError)
							{
								MessageBoxHelper.ShowMessage(result.Error);
							}
						});
						return;
					}
					else
					{
						this._viewModel.Product.CategoryId = categoryId;
						return;
					}
				}
			}
			MessageBoxHelper.ShowMessage("请选择一个有效的类目");
		}

		/// <summary>
		/// Callback used by the mapping to load a category's target properties; long.Parse throws
		/// on non-numeric ids.
		/// </summary>
		JSON.GTA.Entity.TargetPropertyInfo GetProperty(string categoryId)
		{
			return JSON.GTA.Choice.ViewModel.ProductImport.GetPropertyConvert(_viewModel._productBLL.ProductCategoryBLL.GetProductAttributes(long.Parse(categoryId), false, true));
        }
		#region  - 基础数据模版-
		private void optionNew_Executed(object sender, RoutedEventArgs e)
		{
			new Views.EditProductBasisData(_viewModel.CurrentShop, null).ShowDialog();
		}

		/// <summary>
		/// The default template name is the product's CategoryName. When the local leaf category is
		/// found it becomes that category's CnName, or empty when CategoryId is 0.
		/// </summary>
		private void SaveAsOption_Click(object sender, RoutedEventArgs e)
		{
			var category = Choice.BLL.ProductCategoryBLL.CreateInstance(AppContext.CurrentShop).GetLocalLeafCategoryById(this._viewModel.Product.CategoryId);
			var TemplateName = this._viewModel.Product.CategoryName;
			if (category != null)
			{
				TemplateName = this._viewModel.Product.CategoryId == 0 ? "" : category.CnName;
			}
			SaveAsOptio(TemplateName);
		}

		/// <summary>
		/// The "请选择" placeholder becomes empty. showInput edits the name by ref. An existing name
		/// asks to overwrite using that template's ID; declining prompts again, starting from the
		/// entered name. A new name is saved with Guid.Empty as the ID.
		/// </summary>
		void SaveAsOptio(string TemplateName)
		{
			TemplateName = TemplateName == "请选择" ? "" : TemplateName;
			if (this._viewModel.showInput("请输入产品模板名称", ref TemplateName))
			{
				if (_viewModel._productBLL.productBasisDataBLL.BasisItems.Any(m => m.TemplateName == TemplateName))
				{
					if (MessageBoxHelper.Confirm("已存在系统属性模板名称，是否覆盖？"))
						_viewModel.SaveAsProductBasisData(TemplateName, _viewModel._productBLL.productBasisDataBLL.BasisItems.FirstOrDefault(m => m.TemplateName == TemplateName).ID);
					else
						SaveAsOptio(TemplateName);
				}
				else
					_viewModel.SaveAsProductBasisData(TemplateName, Guid.Empty);
			}
		}

		private void ProductBasisData_Click(object sender, RoutedEventArgs e)
		{
			// The Tag is "quote", "edit" or "delete" and picks the action on a Clone of the bound
			// template; any other Tag does nothing.
			var Tag = (sender as Hyperlink).Tag.ToString();

			var model = ((sender as Hyperlink).DataContext as ProductBasisData).Clone(); 
			switch (Tag)
			{
				case "quote":
					if (MessageBoxHelper.ConfirmYesNo($"确认引用{model.TemplateName}模版！"))
					{
						model.ProductConvert(_viewModel.Product);
						MessageBoxHelper.ShowMessage("引用成功");
					}
					break;
				case "edit":
					if (new Views.EditProductBasisData(_viewModel.CurrentShop, model).ShowDialog() == true)
						MessageBoxHelper.ShowMessage("编辑成功");
					break;
				case "delete":
					if (MessageBoxHelper.ConfirmYesNo($"确认删除{model.TemplateName}模版！"))
					{
						_viewModel._productBLL.productBasisDataBLL.DeleteFilterFile(model.ID);
						MessageBoxHelper.ShowMessage("删除成功");
					}
					break;
				default:
					break;
			}
		}
		#endregion

		private void Show_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// The double-click is turned into left-button args so the popup reuses its mouse-down
			// selection.
			var newI = new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left, e.StylusDevice);
			(sender as PopupContentControl).SelectPreviewMouseDown(newI);
		}

        /// <summary>
        /// Searches depth-first and returns the first T that Validation reports as having an error.
        /// Children of a T that has no error are not searched, and null is returned when nothing
        /// matches.
        /// </summary>
        public T GetChildObjects<T>(DependencyObject obj) where T : FrameworkElement
        {

            DependencyObject child = null;
            T grandChild = null;

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T)
                {
					var t = (T)child;
					if (Validation.GetHasError(t))
					{
						MessageBoxHelper.ShowMessage("test");
                        return t;
                    }
                }
                else
                {
                    grandChild = GetChildObjects<T>(child);
                    if (grandChild != null)
                        return grandChild;

                }
            }
            return null;

        }

        /// <summary>
        /// The name filter applies only to direct children, because the recursive calls pass "" and
        /// then collect every T at any depth. For example, name "x" returns direct children named x
        /// plus every deeper T.
        /// </summary>
        public List<T> GetChildObjects<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            List<T> childList = new List<T>();

            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T)
                {
                    if (((T)child).Name == name || string.IsNullOrEmpty(name))
                    {
                        childList.Add((T)child);
                    }
                }

                childList.AddRange(GetChildObjects<T>(child, ""));
            }
            return childList;
        }

        /// <summary>
        /// Only the first Popup found under the control is closed.
        /// </summary>
        private void PopupContentControl_MouseLeave(object sender, MouseEventArgs e)
        {
            var mouseBtn = sender as PopupContentControl;

            var popup = GetChildObjects<Popup>(mouseBtn, "");

            if (popup.IsEmptyAndGreaterThanZero())
            {
                popup.FirstOrDefault().IsOpen = false;
            }
        }

        private void TranslateHyperlink_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				var hyperlink = (Hyperlink)sender;
				var Tag = hyperlink.Tag.ToString();
				var parent = hyperlink.Parent;
				// Climbs from the link until a Popup is reached, stepping over a TranslateControl,
				// a Border whose parent is a TranslateControl, and a PopupContentControl on the
				// way.
				while (true)
				{
					if (parent is Popup)
					{
						break;
					}
					else
					{
						if (parent != null)
						{
							if (parent is TranslateControl)
							{
								parent = (parent as TranslateControl).Parent;
							}
							else
							{
								parent = JSON.GTA.ControlLibrary.ControlExpand.GetParent(parent);
							}
							if (parent is Border)
							{
								var border = (Border)parent;
								if (border.Parent is TranslateControl)
								{
									parent = (border.Parent as TranslateControl).Parent;
								}
							}
							if (parent is PopupContentControl)
							{
								parent = ((PopupContentControl)parent).Parent;
							}
						}
					}
				}
				var popup = parent as Popup;
				if (popup.IsOpen)
				{ 
					popup.IsOpen = false;
				}
				// The text to translate is the popup's placement target. Its Tag may be an
				// AliProduct whose SelectSubjectLang picks the target language; otherwise the
				// target is English.
				var textBox = popup.PlacementTarget as TextBox;
				var aliProduct = textBox.Tag == null ? null : textBox.Tag as AliProduct;
				if (textBox != null && !string.IsNullOrWhiteSpace(textBox.Text))
				{
					// The box stays disabled until the translation callback runs. On success
					// UpdateSource pushes the new text to the bound property.
					textBox.IsEnabled = false;

					var toLanguages = LanguagesEnum.English;//默认目标语言为英文
					if (aliProduct != null)
					{
						toLanguages = JSON.GTA.Ali.Entity.LocaleTransitionMethod.Convert(toLanguages, aliProduct.SelectSubjectLang);
					}
					// A "High" tag passes true to AsyncTranslate; any other tag passes false.
					if (Tag == "High")
					{
						new TranslatorBLL(_viewModel.CurrentShop, aliProduct?.ProductId).AsyncTranslate(textBox.Text, JSON.GTA.BasicLibrary.LanguagesEnum.auto, toLanguages, (isSuccess, result) =>
						{
							if (isSuccess)
							{
								textBox.Text = result;
								textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
							}
							textBox.IsEnabled = true;
						}, true);
					}
					else if (Tag != "High")
					{
						new TranslatorBLL(_viewModel.CurrentShop, aliProduct?.ProductId).AsyncTranslate(textBox.Text, JSON.GTA.BasicLibrary.LanguagesEnum.auto, toLanguages, (isSuccess, result) =>
						{
							if (isSuccess)
							{
								textBox.Text = result;
								textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
							}
							textBox.IsEnabled = true;
						}, false);
					}
					else
					{
						textBox.IsEnabled = true;
						MessageBoxHelper.ShowMessage("高级翻译仅限付费用户使用。");
					}
				}
				// ReadData reloads the account data before the remaining character count is pushed
				// to the translate panel.
				AppContext.ReadData();
				if (_viewModel.ShowTranslateShopViewModel != null)
				{
					_viewModel.ShowTranslateShopViewModel.CharactersRemaining = AppContext.CharactersRemaining;
				}
			}
			catch (Exception ex)
			{
				MessageBoxHelper.ShowMessage("操作错误！", ex.Message, false);
			}
		}

		private void refresh_SoaringWords_Click(object sender, RoutedEventArgs e)//刷新飙升词
		{
			_viewModel.KeywordsIsLoadingData = true;
			_viewModel.KeywordsWaitMessage = "正在刷新....";
			// The loading flag and message are cleared in the callback whatever the result.
			ThreadProxy.Execute(_viewModel.KeywordsSoaringWordsTake, (result) =>
			{
				_viewModel.KeywordsIsLoadingData = false;
				_viewModel.KeywordsWaitMessage ="";
				return;
			});
		}

		private void refresh_Trendingsearchs_Click(object sender, RoutedEventArgs e)//刷新趋势搜索词
		{
			_viewModel.KeywordsIsLoadingData = true;
			_viewModel.KeywordsWaitMessage = "正在刷新....";
			// Same as refresh_SoaringWords_Click for trending search words.
			ThreadProxy.Execute(_viewModel.KeywordsTrendingsearchsTake, (result) =>
			{
				_viewModel.KeywordsIsLoadingData = false;
				_viewModel.KeywordsWaitMessage = "";
				return;
			});
		}

		private void _border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A Border sender carries its TextBlock in Tag and the target TextBox in DataContext;
			// a TextBlock sender carries the TextBox in Tag.
			var itemValue = string.Empty;
			TextBox textbox = null;
			if (sender is Border)
			{
				itemValue = ((Border)sender).Tag.As<TextBlock>().Text;
				textbox = ((Border)sender).DataContext as TextBox;
			}
			if (sender is TextBlock)
			{
				itemValue = ((TextBlock)sender).Text;
				textbox = ((TextBlock)sender).Tag as TextBox;
			}
			// The keyword goes in at the caret with a leading space, and the caret moves past it:
			// "abc|def" with "red" gives "abc reddef" with the caret after "red".
			itemValue = " " + itemValue;
			var str = textbox.Text;
			var index = textbox.SelectionStart;
			str = str.Insert(index, itemValue);
			textbox.Text = str;
			textbox.SelectionStart = index + itemValue.Length;
			textbox.Focus();
		}

		private void SelectCategory_Click(object sender, RoutedEventArgs e)
		{
			Hyperlink link = (Hyperlink)sender;
			// The Tag is the category id and CommandParameter the target ProductCategoryControl;
			// the selection changes only when both are present.
			long? id = link.Tag as long?;
			if (link is Hyperlink)
			{
				ProductCategoryControl control = link.CommandParameter as ProductCategoryControl;
				if (control != null && id.HasValue)
					control.SelectedCategoryId = id.Value;

			}
		}
	}
}
