namespace Extraction.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Extraction.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   すべて同じ Resource Lookup Path と現在のスレッドの CurrentUICulture プロパティを使用して、
        ///   このリソース クラスを使用する厳密に型指定されたリソース参照を上書き
        ///   ます。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Extraction に類似した文字列を検索します。
        /// </summary>
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   準備エラー\n
        ///抽出領域が正しくありません\n\n
        ///Excelファイルを確認してください に類似した文字列を検索します。
        /// </summary>
        public static string E_AREA {
            get {
                return ResourceManager.GetString("E_AREA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   準備エラー\n
        ///このExcelファイルは想定していません\n\n
        ///抽出にはExcelファイル形式「2007以降のブック(*.xlsx)」が必要です に類似した文字列を検索します。
        /// </summary>
        public static string E_BOOK {
            get {
                return ResourceManager.GetString("E_BOOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   列名抽出エラー\n
        ///Excelファイル の準備領域では数値は無効です に類似した文字列を検索します。
        /// </summary>
        public static string E_COLUM {
            get {
                return ResourceManager.GetString("E_COLUM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データの取得を中止しました\n
        ///行・列のサイズが0になっている箇所が存在します に類似した文字列を検索します。
        /// </summary>
        public static string E_EMPTY {
            get {
                return ResourceManager.GetString("E_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EXCELシート取得エラー\n
        ///Excelファイルが起動中です。 に類似した文字列を検索します。
        /// </summary>
        public static string E_EXCEL {
            get {
                return ResourceManager.GetString("E_EXCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規データの取得に失敗\n
        ///指定されたExcelファイルを開けません に類似した文字列を検索します。
        /// </summary>
        public static string E_FILE {
            get {
                return ResourceManager.GetString("E_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘッダ抽出エラー\n
        ///範囲指定が正しくありません\n\n
        ///ヘッダに使用する値を選択してください に類似した文字列を検索します。
        /// </summary>
        public static string E_HEAD {
            get {
                return ResourceManager.GetString("E_HEAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シート取得エラー\n
        ///Excelファイルのシート名が正しくありませんm に類似した文字列を検索します。
        /// </summary>
        public static string E_SHEET {
            get {
                return ResourceManager.GetString("E_SHEET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘッダ行 に類似した文字列を検索します。
        /// </summary>
        public static string L_HeadRow {
            get {
                return ResourceManager.GetString("L_HeadRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大列 に類似した文字列を検索します。
        /// </summary>
        public static string L_MaxColm {
            get {
                return ResourceManager.GetString("L_MaxColm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大行 に類似した文字列を検索します。
        /// </summary>
        public static string L_MaxRow {
            get {
                return ResourceManager.GetString("L_MaxRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最小列 に類似した文字列を検索します。
        /// </summary>
        public static string L_MinColm {
            get {
                return ResourceManager.GetString("L_MinColm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最小行 に類似した文字列を検索します。
        /// </summary>
        public static string L_MinRow {
            get {
                return ResourceManager.GetString("L_MinRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   シート に類似した文字列を検索します。
        /// </summary>
        public static string L_Sheet {
            get {
                return ResourceManager.GetString("L_Sheet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて選択 に類似した文字列を検索します。
        /// </summary>
        public static string M_ALLSel {
            get {
                return ResourceManager.GetString("M_ALLSel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   閉じる に類似した文字列を検索します。
        /// </summary>
        public static string M_Close {
            get {
                return ResourceManager.GetString("M_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設定 に類似した文字列を検索します。
        /// </summary>
        public static string M_Config {
            get {
                return ResourceManager.GetString("M_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー に類似した文字列を検索します。
        /// </summary>
        public static string M_Copy {
            get {
                return ResourceManager.GetString("M_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   件数 に類似した文字列を検索します。
        /// </summary>
        public static string M_Count {
            get {
                return ResourceManager.GetString("M_Count", resourceCulture);
            }
        }
        
        /// <summary>
        ///   消去 に類似した文字列を検索します。
        /// </summary>
        public static string M_Del {
            get {
                return ResourceManager.GetString("M_Del", resourceCulture);
            }
        }
        
        /// <summary>
        ///   対象ファイル (.xlsx; .xlsm) | *.xlsx; *.xlsm に類似した文字列を検索します。
        /// </summary>
        public static string M_FileEXT {
            get {
                return ResourceManager.GetString("M_FileEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   準備 に類似した文字列を検索します。
        /// </summary>
        public static string M_FileRead {
            get {
                return ResourceManager.GetString("M_FileRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最大化 に類似した文字列を検索します。
        /// </summary>
        public static string M_Maxm {
            get {
                return ResourceManager.GetString("M_Maxm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最小化 に類似した文字列を検索します。
        /// </summary>
        public static string M_Mini {
            get {
                return ResourceManager.GetString("M_Mini", resourceCulture);
            }
        }
        
        /// <summary>
        ///   移動 に類似した文字列を検索します。
        /// </summary>
        public static string M_Move {
            get {
                return ResourceManager.GetString("M_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開く に類似した文字列を検索します。
        /// </summary>
        public static string M_Open {
            get {
                return ResourceManager.GetString("M_Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   確認 に類似した文字列を検索します。
        /// </summary>
        public static string M_PROMPT {
            get {
                return ResourceManager.GetString("M_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘッダ並び 再構成 に類似した文字列を検索します。
        /// </summary>
        public static string M_ReOrg {
            get {
                return ResourceManager.GetString("M_ReOrg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   最近 に類似した文字列を検索します。
        /// </summary>
        public static string M_Resent {
            get {
                return ResourceManager.GetString("M_Resent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   元に戻す に類似した文字列を検索します。
        /// </summary>
        public static string M_Resize {
            get {
                return ResourceManager.GetString("M_Resize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期設定 に類似した文字列を検索します。
        /// </summary>
        public static string M_Setting {
            get {
                return ResourceManager.GetString("M_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バージョン に類似した文字列を検索します。
        /// </summary>
        public static string M_Version {
            get {
                return ResourceManager.GetString("M_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   準備 に類似した文字列を検索します。
        /// </summary>
        public static string T_FileLoad {
            get {
                return ResourceManager.GetString("T_FileLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   抽出対象の選択 に類似した文字列を検索します。
        /// </summary>
        public static string T_FileSel {
            get {
                return ResourceManager.GetString("T_FileSel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期設定の変更条件\n
        ///ファイル名が空でないことが必要です に類似した文字列を検索します。
        /// </summary>
        public static string W_CHANGE {
            get {
                return ResourceManager.GetString("W_CHANGE", resourceCulture);
            }
        }
    }
}
