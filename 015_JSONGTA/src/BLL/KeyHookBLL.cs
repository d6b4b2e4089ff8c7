using System.Windows.Input;
using JSON.GTA.API.Contract;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The program's hot-keys: pages listen to KeyHookSpecialEvent and act on the hits meant for them.
    /// </summary>
    public class KeyHookBLL
    {
        public delegate void KeyHookEventHandler(GTAKeyHookNode sender, KeyEventArgs e);

        public static KeyHookBLL Current { get; } = new KeyHookBLL();

        public event KeyHookEventHandler KeyHookSpecialEvent;
    }
}
