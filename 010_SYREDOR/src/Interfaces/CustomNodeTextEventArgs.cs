using System;

namespace SYREDOR.Interfaces
{
    /// <summary>
    /// The new text of a tree node (see ICustomizeNode).
    /// </summary>
    public class CustomNodeTextEventArgs : EventArgs
    {
        public CustomNodeTextEventArgs(string text)
        {
            this.Text = text;
        }

        public string Text { get; }
    }
}
