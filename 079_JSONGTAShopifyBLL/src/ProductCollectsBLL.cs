/*
 * Keeps one loader per shop, keyed by ShopId, that pulls the shop's custom collects from
 * ProductAPI in pages of 50 and publishes them as a read-only list. EnsureInstance creates the
 * loader on first request, and the private constructor starts AsyncLoadDatas at once, so a caller
 * can receive an object whose Datas is still null. AsyncLoadDatas raises IsRefrsh, runs the paging
 * loop through ThreadProxy.Execute, assigns Datas once all pages are in, then clears IsRefrsh and
 * shows any error in the completion callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.API;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Shopify.BLL
{
    public class ProductCollectsBLL : INotifyPropertyChanged
    {
        [NonSerialized]
        PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        #region OnPropertyChanged
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Locked in EnsureInstance so two callers asking for the same ShopId at once get the same
        /// object and the constructor's initial load starts only once per shop.
        /// </summary>
        private static readonly Dictionary<long, ProductCollectsBLL> _instances =
            new Dictionary<long, ProductCollectsBLL>();

        public static ProductCollectsBLL EnsureInstance(OnlineShop shop)
        {
            lock (_instances)
            {
                ProductCollectsBLL i;
                if (!_instances.TryGetValue(shop.ShopId, out i))
                {
                    i = new ProductCollectsBLL(shop);
                    _instances[shop.ShopId] = i;
                }
                return i;
            }
        }

        private bool _isRefresh;

        public bool IsRefrsh
        {
            get { return _isRefresh; }
            set
            {
                if (_isRefresh != value)
                {
                    _isRefresh = value;
                    OnPropertyChanged("IsRefrsh");
                }
            }
        }

        public event EventHandler DatasChanged;


        public OnlineShop CurrentShop { get; private set; }

        private ReadOnlyCollection<ShopifyCustomCollects> _datas;

        public ReadOnlyCollection<ShopifyCustomCollects> Datas
        {
            get { return _datas; }
            set
            {
                // Comparison is by reference, so every reload that builds a new collection raises
                // both PropertyChanged and DatasChanged even when the contents are unchanged.
                if (_datas != value)
                {
                    _datas = value;
                    OnPropertyChanged("Datas");
                    if (DatasChanged != null)
                    {
                        DatasChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        private readonly ProductAPI _api;



        private ProductCollectsBLL(OnlineShop shop)
        {

            CurrentShop = shop;
            _api = ProductAPI.Current;
            AsyncLoadDatas();
        }

        public void AsyncLoadDatas()
        {

            IsRefrsh = true;
            ThreadProxy.Execute(
                () =>
                {
                    List<ShopifyCustomCollects> l = new List<ShopifyCustomCollects>();
                    // GetCustomCollectsList updates this by ref with the cursor for the next page,
                    // and the loop ends when it comes back blank; for example, pages of 50, 50 and
                    // 12 give 112 items.
                    string pageInfo = string.Empty;
                    do
                    {
                        List<ShopifyCustomCollects> l1 = _api.GetCustomCollectsList(50, CurrentShop, ref pageInfo);
                        if (l1 != null && l1.Any())
                        {
                            l.AddRange(l1);
                        }
                    } while (!string.IsNullOrWhiteSpace(pageInfo));
                    // Assigned only after the last page, so if a page request throws before this
                    // line, Datas keeps its previous value.
                    Datas = new ReadOnlyCollection<ShopifyCustomCollects>(l);
                },
                result =>
                {
                    // Cleared before the error check so the flag drops on both success and
                    // failure.
                    IsRefrsh = false;
                    if (result.HasError)
                    {
                        UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                    }
                });
        }
    }
}
