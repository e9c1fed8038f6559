/*
 * Holds one recently used path, with a tooltip shown only when that path is missing.
 */
using System.IO;
using System.Windows.Controls;

namespace Extraction
{
    public class MRUItem
    {
        public MRUItem(string path)
        {
            FilePath = path;
        }

        public string FilePath { get; private set; }

        public ToolTip Tip
        {
            get
            {
                // Rechecked on each read; Path.Exists also accepts directories, and null gives no
                // tooltip.
                if (!Path.Exists(FilePath))
                {
                    return new ToolTip()
                    {
                        Content = Properties.Resources.E_FILE
                    };
                }
                return null;
            }
        }
    }
}
