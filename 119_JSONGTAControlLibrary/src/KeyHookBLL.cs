using System.Windows.Input;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// The program's pages that answer the shortcut keys.
    /// </summary>
    public enum GTAWindowTab
    {
        WINDOW_PROTECT_NAME,
        Product,
        ProductManager,
        MsOrderManager,
        Lazada_Products,
        // The Shopee product page.
        WINDOW_PROTECT_NAME800
    }

    /// <summary>
    /// A shortcut key as the page it was meant for gets it: that page, and what the key stands for
    /// (a mark menu entry, for the mark keys).
    /// </summary>
    public class GTAKeyHookNode
    {
        public GTAWindowTab GTATab { get; set; }

        public object Sender { get; set; }
    }

    /// <summary>
    /// The shortcut keys of the program: the pages listen to KeyHookSpecialEvent and act on the keys meant for them.
    /// </summary>
    public class KeyHookBLL
    {
        public delegate void KeyHookEventHandler(GTAKeyHookNode sender, KeyEventArgs e);

        public static KeyHookBLL Current { get; } = new KeyHookBLL();

        public event KeyHookEventHandler KeyHookSpecialEvent;
    }
}
