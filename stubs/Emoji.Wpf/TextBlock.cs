// Stand-in for the Emoji.Wpf library (emoji text renderer), which no package registry
// serves here: a plain TextBlock that shows the text without emoji rendering.
namespace Emoji.Wpf
{
    public class TextBlock : System.Windows.Controls.TextBlock
    {
    }
}
