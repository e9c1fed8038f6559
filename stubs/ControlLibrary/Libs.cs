// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary
{
    /// <summary>
    /// 共通処理
    /// </summary>
    public static class Libs
    {
        /// <summary>
        /// ストアアプリ (WindowsApps\Name_Version_Arch_Resource_Publisher) の LocalState を取得
        /// </summary>
        public static bool GetStoreLocal(string exePath, string packageId, out string storeLocal)
        {
            storeLocal = string.Empty;
            for (var dir = new FileInfo(exePath).Directory; dir?.Parent != null; dir = dir.Parent)
            {
                string[] parts = dir.Name.Split('_');
                if (dir.Parent.Name.Equals("WindowsApps", StringComparison.OrdinalIgnoreCase) && 5 == parts.Length && parts[0] == packageId)
                {
                    string local = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                "Packages", $"{parts[0]}_{parts[4]}", "LocalState");
                    if (!Directory.Exists(local))
                    {
                        return false;
                    }
                    storeLocal = local;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 起動引数 (URL 形式 prefix + 引数列 も分割)
        /// </summary>
        public static List<string> ArgumentSplit(string[] args, string urlPrefix, ref string arg1)
        {
            var list = new List<string>();
            foreach (var arg in args)
            {
                if (!arg.StartsWith(urlPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    list.Add(arg);
                    continue;
                }
                arg1 = Uri.UnescapeDataString(arg.Substring(urlPrefix.Length));

                // Spaces outside double quotes separate the arguments.
                bool quote = false;
                var sb = new StringBuilder();
                foreach (char c in arg1 + " ")
                {
                    if ('"' == c)
                    {
                        quote = !quote;
                    }
                    else if (' ' == c && !quote)
                    {
                        if (0 < sb.Length)
                        {
                            list.Add(sb.ToString());
                        }
                        sb.Clear();
                    }
                    else
                    {
                        sb.Append(c);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 文字列を型変換 (空、変換不可は def)
        /// </summary>
        public static T CheckValue<T>(string text, T def)
        {
            if (string.IsNullOrEmpty(text))
            {
                return def;
            }
            try
            {
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return def;
            }
        }

        /// <summary>
        /// コンテキストメニューを開いた要素 (type の要素) を取得
        /// </summary>
        public static DependencyObject GetOwnerControlFromMenuItem(MenuItem item, Type type)
        {
            DependencyObject obj = item;
            while (null != obj && !(obj is ContextMenu))
            {
                obj = LogicalTreeHelper.GetParent(obj) ?? VisualTreeHelper.GetParent(obj);
            }
            obj = (obj as ContextMenu)?.PlacementTarget;
            while (null != obj && !type.IsInstanceOfType(obj))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            return obj;
        }

        /// <summary>
        /// ControlLibrary 内のテーマを結合
        /// </summary>
        public static ResourceDictionary MergeTheme(string path)
        {
            var dict = new ResourceDictionary { Source = new Uri($"pack://application:,,,/ControlLibrary;component/{path}") };
            Application.Current.Resources.MergedDictionaries.Add(dict);
            return dict;
        }

        /// <summary>
        /// コマンドラインの /name (-name) に続く値 (次のスイッチまで)
        /// </summary>
        public static bool TryGetCmdsParam(string name, out string[] param)
        {
            static bool IsSwitch(string arg) => arg.StartsWith('/') || arg.StartsWith('-');

            string[] args = Environment.GetCommandLineArgs();
            int index = Array.FindIndex(args, 1, x => IsSwitch(x) && x.Substring(1).Equals(name, StringComparison.OrdinalIgnoreCase));
            param = index < 0 ? Array.Empty<string>() : args.Skip(index + 1).TakeWhile(x => !IsSwitch(x)).ToArray();
            return 0 < param.Length;
        }
    }

    /// <summary>
    /// データ保存先
    /// </summary>
    public static class AssemblyData
    {
        public static string GetFilePath(Assembly asm, string storeLocal)
        {
            return string.IsNullOrEmpty(storeLocal) ? Path.GetDirectoryName(asm.Location) : storeLocal;
        }
    }

    /// <summary>
    /// 表示言語
    /// </summary>
    public static class Language
    {
        public static CultureInfo SetCultureInfo(string name)
        {
            var culture = string.IsNullOrEmpty(name) ? CultureInfo.CurrentUICulture : new CultureInfo(name);
            CultureInfo.CurrentUICulture = culture;
            return culture;
        }
    }
}
