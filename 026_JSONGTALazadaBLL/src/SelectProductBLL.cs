/*
 * Keeps one view model per shop id that pulls Lazada products and their SKUs through ProductAPI
 * into observable collections and reports progress through IsWait and WaitMessage change
 * notifications. Get sets the wait state, then runs InitCategory followed by Init through
 * ThreadProxy.Execute, and clears the wait state when that work completes. Init loads products
 * page by page and, once products are already loaded, asks only for those updated since the newest
 * one held.
 */
using JSON.GTA.Entity;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Entity.Marketing;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.BLL
{
	public class SelectProductBLL: INotifyPropertyChanged
	{
		[NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Shared by every caller and keyed by ShopId; CreateInstance reads and writes it only
		/// inside a lock on the dictionary itself.
		/// </summary>
		private static readonly Dictionary<long, SelectProductBLL> _instance = new Dictionary<long, SelectProductBLL>();
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				this._propertyChanged += value;
			}
			remove
			{
				this._propertyChanged -= value;
			}
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this._propertyChanged != null)
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		readonly ProductAPI _productAPI;
		public SelectProductBLL(OnlineShop shop)
		{
			this._productAPI = ProductAPI.Current;
			this.Products = new System.Collections.ObjectModel.ObservableCollection<LazadaProduct>();
			this.Skus = new ObservableCollection<LazadaSkuPrice>();
			CurrentShop = shop;
		}

		public OnlineShop CurrentShop { get; private set; }

		/// <summary>
		/// Returns the cached instance for this ShopId or creates and stores one. A later shop
		/// object with the same ShopId gets the first instance, whose CurrentShop stays the first
		/// object.
		/// </summary>
		public static SelectProductBLL CreateInstance(OnlineShop currentShop)
		{
			lock (_instance)
			{
				SelectProductBLL r = null;
				if (!_instance.TryGetValue(currentShop.ShopId, out r))
				{
					r = new SelectProductBLL(currentShop);
					_instance[currentShop.ShopId] = r;
				}
				return r;
			}
		}

		private bool _isWait;
		/// <summary>
		/// 是否等待加载数据
		/// </summary>
		public bool IsWait
		{
			get
			{
				return this._isWait;
			}
			set
			{
				if (this._isWait != value)
				{
					this._isWait = value;
					this.OnPropertyChanged("IsWait");
				}
			}
		}

		private string _waitMessage;
		/// <summary>
		/// 加载等待文本
		/// </summary>
		public string WaitMessage
		{
			get
			{
				return this._waitMessage;
			}
			set
			{
				if (this._waitMessage != value)
				{
					this._waitMessage = value;
					this.OnPropertyChanged("WaitMessage");
				}
			}
		}

		private ObservableCollection<LazadaProduct> _products;
		public ObservableCollection<LazadaProduct> Products
		{
			get
			{
				return this._products;
			}
			set
			{
				if (this._products != value)
				{
					this._products = value;
					this.OnPropertyChanged("Products");
				}
			}
		}

		private ObservableCollection<LazadaSkuPrice> _skus;
		public ObservableCollection<LazadaSkuPrice> Skus
		{
			get
			{
				return this._skus;
			}
			set
			{
				if (this._skus != value)
				{
					this._skus = value;
					this.OnPropertyChanged("Skus");
				}
			}
		}

		private SearchType _selectSearchType;
		public SearchType SelectSearchType
		{
			get
			{
				return this._selectSearchType;
			}
			set
			{
				if (this._selectSearchType != value)
				{
					this._selectSearchType = value;
					this.OnPropertyChanged("SelectSearchType");
				}
			}
		}

		/// <summary>
		/// The second delegate resets IsWait and shows the error message when result.HasError, so
		/// the wait state is cleared even when syncing fails.
		/// </summary>
		public void Get()
		{
			this.IsWait = true;
			this.WaitMessage = "正在同步产品，请稍后...";
			ThreadProxy.Execute(() =>
			{
				this.InitCategory();
				this.Init();
			}, result =>
			{
				this.IsWait = false;
				this.WaitMessage = "产品同步完成！";
				if (result.HasError)
					UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
			}, null);
		}

		/// <summary>
		/// 获取指定店铺下的分类信息
		/// </summary>
		public List<LazadaProductCategory> Categories { get; set; }
		/// <summary>
		/// Replaces Categories with a flat list of only the leaf categories from the shop's tree.
		/// </summary>
		private void InitCategory()
		{
			List<LazadaProductCategory> categories = this._productAPI.GetCategoryTree(this.CurrentShop);
			List<LazadaProductCategory> reslut = new List<LazadaProductCategory>();
			GetCatetorys(categories, reslut);
			this.Categories = reslut;
		}

		/// <summary>
		/// Walks the tree depth first. A non-leaf node with null Children adds nothing.
		/// </summary>
		private void GetCatetorys(List<LazadaProductCategory> categories, List<LazadaProductCategory> result)
		{
			foreach (LazadaProductCategory item in categories)
			{
				if (item.Leaf)
					result.Add(item);
				else if (item.Children != null)
					this.GetCatetorys(item.Children, result);
			}
		}

		public void Init()
		{
			if (this.Categories == null)
				this.InitCategory();

			// When Products passes IsEmptyAndGreaterThanZero, the newest OnlineUpdateTime becomes
			// the start and the current time becomes the end. Otherwise both stay null when passed
			// to GetProductInfos.
			DateTime? startTime = null;
			DateTime? endTime = null;
			//获取的最大更新时间
			if (Products.IsEmptyAndGreaterThanZero())
			{
				startTime = this.Products.Max(s => s.OnlineUpdateTime);
				if (startTime != null)
					endTime = DateTime.Now;
			}

			// Pages of 10 are requested at offsets 0, 10, 20 and so on until the API returns null
			// or an empty list.
			int start = 0;
			int count = 10;
			List<long> productIds = new List<long>();
			int index = 0;
			while (true)
			{
				List<LazadaProduct> products = this._productAPI.GetProductInfos(this.CurrentShop, start, count, startTime, endTime, "all");
				if (products == null || !products.Any())
					break;
				start += count;
				foreach (LazadaProduct item in products)
				{
					// Any exception for one product is swallowed, and the loop moves on to the
					// next product.
					try
					{
						if (productIds.Contains(item.ProductId.GetValueOrDefault()))
							continue;
						// CategoryName becomes null when the product's CategoryId matches no leaf
						// category.
						item.CategoryName = this.Categories.FirstOrDefault(s => s.CategoryId == item.CategoryId)?.CategoryName;
						foreach (var sku in item.SkuPrices)
						{
							// Only SKUs with a positive quantity enter Skus. Each is tagged with
							// its parent's category, image and id, and replaces any entry with the
							// same OnlineSkuId.
							if (sku.Quantity > 0)
							{

								sku.CategoryName = item.CategoryName;
								sku.Image = item.Image;
								sku.ProductId = item.ProductId.Value;
								this.Skus.InsertOrReplaceForThread(sku, (x, y) => x.OnlineSkuId == y.OnlineSkuId);
							}
						}
						if (item.ProductStatus != ProductOnlineStatus.Delete)
						{
							// Only products whose status is not Delete are added to or replaced in
							// Products.
							this.Products.InsertOrReplaceForThread(item, (x, y) => x.ProductId.Value == y.ProductId.Value);
						}
						// index is read before it is incremented, so the first product synced
						// reports 0.
						this.WaitMessage = string.Format("正在同步中，已同步({0}个)产品", index++);
					}
					catch { }
				}
			}
		}
	}

}
