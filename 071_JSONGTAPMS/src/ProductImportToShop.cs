/*
 * Starts a product import into other shops by loading the target platform's import plug-in at
 * runtime. CreateProductImport maps the shop's platform to a DLL beside the executable and a fully
 * qualified type name, and AssemblyUtility builds that type with the shop as its argument.
 * CreateProductManager must run on the WPF UI thread: off it, the method re-invokes itself through
 * the dispatcher. On it, the method builds the import for the first selected shop and hands it the
 * products and every selected shop. Exceptions thrown while creating or running the import are
 * shown to the user as a message.
 */
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using TaskFactory = System.Threading.Tasks.TaskFactory;
using Newtonsoft.Json;
using JSON.GTA.ControlLibrary;
using PMSProduct = JSON.GTA.API.Contract.PMSProduct;

namespace JSON.GTA.PMS
{
    public class ProductImportToShop
    {
        /// <summary>
        /// Resolves a plug-in file name against the application's executable folder, e.g.
        /// "JSON.GTA.Ali.dll" becomes that folder plus the file name.
        /// </summary>
        private static string GetFullPath(string assemblyName)
        {
            return System.IO.Path.Combine(AppUtility.ExecPath, assemblyName);
        }
        /// <summary>
        /// The target platform's import (its plug-in's ProductImport), loaded by reflection; a
        /// missing plug-in throws with its file name.
        /// </summary>
        public static IProductManagerPMS CreateProductImport(OnlineShop toShop)
        {
            // Stays null for any platform without a case below, such as Ebay_Mall, so callers must
            // check the result.
            IProductManagerPMS productManager = null;
            switch (toShop.ShopType)
            {
                case ShopType.AliExpress:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Ali.dll"),
                        "JSON.GTA.Ali.ViewModels.ProductImport",
                        toShop);
                    break;
                case ShopType.Shopee:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Shopee.dll"),
                        "JSON.GTA.Shopee.ViewModel.ProductImport",
                        toShop);
                    break;
                case ShopType.Lazada:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Lazada.dll"),
                        "JSON.GTA.Lazada.ViewModel.ProductImport",
                        toShop);
                    break;
                case ShopType.Shopyy:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Shopyy.dll"),
                        "JSON.GTA.Shopyy.ViewModel.ProductImport",
                        toShop);
                    break;
                case ShopType.Shopify:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Shopify.dll"),
                        "JSON.GTA.Shopify.ViewModel.ProductImport",
                        toShop);
                    break;
                case ShopType.Jumia:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Jumia.dll"),
                        "JSON.GTA.Jumia.ViewModel.ProductImport",
                        toShop);
                    break;
                case ShopType.Arise:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Arise.dll"),
                        "JSON.GTA.Arise.ViewModel.ProductImport",
                        toShop);
                    break;
                case ShopType.Choice:
                    productManager = AssemblyUtility.CreateInstance<IProductManagerPMS>(
                        GetFullPath("JSON.GTA.Choice.dll"),
                        "JSON.GTA.Choice.ViewModel.ProductImport",
                        toShop);
                    break;
            }
            return productManager;
        }

        /// <summary>
        ///     创建产品搬家服务
        /// </summary>
        /// <param name="product"></param>
        /// <param name="sourceShop"> 产品来源店铺 </param>
        /// <param name="selectShops"></param>
        /// <param name="isDirectImport"></param>
        public static void CreateProductManager(PMSProduct[] product,  
            OnlineShop sourceShop, List<OnlineShop> selectShops, bool isDirectImport = false)
        {
            // Plug-ins are view models, so creating and running them is kept on the UI thread.
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                IProductManagerPMS productManager = null;
                // Only the first shop decides which plug-in is loaded; First() sits outside the
                // try, so an empty list throws to the caller instead of showing a message.
                var toShop = selectShops.First();
                try
                {
                    productManager = CreateProductImport(toShop);
                    if (productManager != null)
                    {
                        // All selected shops, including the first, are passed on, so one plug-in
                        // handles every target shop.
                        productManager.ImportProduct(product, sourceShop, isDirectImport, selectShops.ToArray());
                    }
                }
                catch (Exception ex)
                {
                    // Creation and import failures are reported to the user and not rethrown.
                    UserInterfaceFactory.Message.ShowMessage("导入失败：" + ex.Message);
                }
            }
            else
            {
                // Invoke is synchronous, so the caller waits until the UI-thread call, including
                // any error message, has finished.
                Application.Current.Dispatcher.Invoke(new Action<PMSProduct[],  OnlineShop,List<OnlineShop>,bool>(CreateProductManager),
                    product, sourceShop, selectShops, isDirectImport);
            }
        }
    }
}
