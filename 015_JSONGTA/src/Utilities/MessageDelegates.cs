/*
 * Callback shapes: one takes a message, the other a title and a message.
 */
namespace JSON.GTA.Utilities
{
    public delegate void SetMessageDelegate(string message);

    public delegate void ShowMessageDelegate(string title, string message);
}
