// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System.Windows;

namespace ControlLibrary
{
    public static class MsgBox
    {
        public static MessageBoxResult Show(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return null == owner ? MessageBox.Show(text, caption, button, image) : MessageBox.Show(owner, text, caption, button, image);
        }
    }
}
