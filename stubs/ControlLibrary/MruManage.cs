// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ControlLibrary
{
    /// <summary>
    /// 最近使ったファイル
    /// </summary>
    public class MruFile
    {
        public string file;
    }

    /// <summary>
    /// 最近使ったファイルの一覧とメニュー
    /// </summary>
    public class MruManage
    {
        private static readonly Dictionary<string, string> _icons = new(StringComparer.OrdinalIgnoreCase);
        private readonly int _max;
        private readonly int _iconSize;
        private ItemCollection _menu;

        public List<MruFile> List { get; } = new();
        public event RoutedEventHandler ClickEvent;
        public event EventHandler<string> DeleteEvent;

        public MruManage(string workPath, int max, bool large)
        {
            _max = max;
            _iconSize = large ? 32 : 16;
        }

        public void Create(List<string> files)
        {
            List.Clear();
            List.AddRange(files.Take(_max).Select(x => new MruFile { file = x }));
        }

        public void AddIcon(string extension, string packUri)
        {
            _icons[extension] = packUri;
        }

        /// <summary>
        /// 拡張子のアイコン
        /// </summary>
        public static Image IconImage(string path, int size)
        {
            var image = new Image { Width = size, Height = size };
            if (_icons.TryGetValue(Path.GetExtension(path) ?? string.Empty, out string uri))
            {
                image.Source = new BitmapImage(new Uri(uri));
            }
            return image;
        }

        /// <summary>
        /// 先頭に追加
        /// </summary>
        public void Update(string path)
        {
            List.RemoveAll(x => x.file.Equals(path, StringComparison.OrdinalIgnoreCase));
            List.Insert(0, new MruFile { file = path });
            if (_max < List.Count)
            {
                List.RemoveRange(_max, List.Count - _max);
            }
            SetMenu(_menu);
        }

        public void SetMenu(ItemCollection items)
        {
            _menu = items;
            if (null != items)
            {
                Update(items, false);
            }
        }

        /// <summary>
        /// メニュー項目 "_N: path" を作成
        /// </summary>
        public void Update(ItemCollection items, bool first)
        {
            items.Clear();
            foreach (var mru in List)
            {
                string file = mru.file;
                var item = new MenuItem { Header = $"_{items.Count + 1}: {file}", Icon = IconImage(file, _iconSize) };
                item.Click += (s, e) => ClickEvent?.Invoke(item, e);

                var delete = new MenuItem { Header = "削除" };
                delete.Click += (s, e) =>
                {
                    Remove(file);
                    DeleteEvent?.Invoke(this, file);
                };
                item.ContextMenu = new ContextMenu();
                item.ContextMenu.Items.Add(delete);
                items.Add(item);
            }
        }

        public void Remove(string path)
        {
            List.RemoveAll(x => x.file.Equals(path, StringComparison.OrdinalIgnoreCase));
            SetMenu(_menu);
        }
    }
}
