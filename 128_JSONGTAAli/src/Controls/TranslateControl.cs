using System.Windows.Controls;

namespace JSON.GTA.Ali.Controls
{
    /// <summary>
    /// The frame a translatable text box sits in; the product editor walks up through it to its parent.
    /// </summary>
    public class TranslateControl : ContentControl
    {
    }
}
