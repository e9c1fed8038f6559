// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ControlLibrary
{
    /// <summary>
    /// 見出し右端のソート矢印
    /// </summary>
    public class SortAdorner : Adorner
    {
        private static readonly Geometry _ascending = Geometry.Parse("M 0 4 L 3.5 0 L 7 4 Z");
        private static readonly Geometry _descending = Geometry.Parse("M 0 0 L 3.5 4 L 7 0 Z");
        private readonly ListSortDirection _direction;

        public SortAdorner(UIElement element, ListSortDirection direction) : base(element)
        {
            _direction = direction;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            Size size = AdornedElement.RenderSize;
            if (size.Width < 20)
            {
                return;
            }
            drawingContext.PushTransform(new TranslateTransform(size.Width - 15, (size.Height - 5) / 2));
            drawingContext.DrawGeometry(Brushes.Gray, null, ListSortDirection.Ascending == _direction ? _ascending : _descending);
            drawingContext.Pop();
        }
    }
}
