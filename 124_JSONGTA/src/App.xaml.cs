using System;
using System.Runtime.CompilerServices;
using System.Windows;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// The program's start: the core library's user-interface services, the sign-in, then the shops window.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            try
            {
                // Loads JSON.GTA.UserInterface.Common and .Message from JSON.GTA.ControlLibrary.dll beside the exe.
                RuntimeHelpers.RunClassConstructor(typeof(UserInterfaceFactory).TypeHandle);
                // The account server's address: apiUri, else the quickest of the vendor's servers.
                Utilities.WebUtility.OptimalRoute();
            }
            catch (Exception ex)
            {
                MessageBox.Show((ex.InnerException ?? ex).Message);
                Shutdown();
                return;
            }
            // Takes the user-interface thread's context, on which AppContext changes its shop lists.
            RuntimeHelpers.RunClassConstructor(typeof(AppContext).TypeHandle);
            OnlineShop.RequireLogin += ShopFormWindow.OnRequireLogin;
            if (new SignInWindow().ShowDialog() != true)
            {
                Shutdown();
                return;
            }
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow = new ShopsWindow();
            MainWindow.Show();
        }
    }
}
