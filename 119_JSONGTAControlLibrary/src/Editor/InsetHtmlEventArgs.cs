using System;

namespace JSON.GTA.ControlLibrary.Editor
{
    /// <summary>Raised by the editor's "插入模块" button; a handler sets <see cref="Html"/> to the
    /// piece the editor then appends.</summary>
    public class InsetHtmlEventArgs : EventArgs
    {
        public string Html { get; set; }
    }
}
