namespace NorriTro.Properties {
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NorriTro.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、
        ///   すべての資格情報に対して現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   System.Drawing.Icon に型指定されたローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Icon AppIcon {
            get {
                object obj = ResourceManager.GetObject("AppIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定されたローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Bitmap AppImage {
            get {
                object obj = ResourceManager.GetObject("AppImage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string htmlHelpFirst {
            get {
                return ResourceManager.GetString("htmlHelpFirst", resourceCulture);
            }
        }
        
        public static string htmlHelpTop {
            get {
                return ResourceManager.GetString("htmlHelpTop", resourceCulture);
            }
        }
        
        public static string menuExit {
            get {
                return ResourceManager.GetString("menuExit", resourceCulture);
            }
        }
        
        public static string menuOpen {
            get {
                return ResourceManager.GetString("menuOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap に型指定されたローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Bitmap storeapps {
            get {
                object obj = ResourceManager.GetObject("storeapps", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string strAlerttoDeleteMsg {
            get {
                return ResourceManager.GetString("strAlerttoDeleteMsg", resourceCulture);
            }
        }
        
        public static string strAlerttoDeleteTitle {
            get {
                return ResourceManager.GetString("strAlerttoDeleteTitle", resourceCulture);
            }
        }
        
        public static string strDelete {
            get {
                return ResourceManager.GetString("strDelete", resourceCulture);
            }
        }
        
        public static string strDisabled {
            get {
                return ResourceManager.GetString("strDisabled", resourceCulture);
            }
        }
        
        public static string strDown {
            get {
                return ResourceManager.GetString("strDown", resourceCulture);
            }
        }
        
        public static string strDownward {
            get {
                return ResourceManager.GetString("strDownward", resourceCulture);
            }
        }
        
        public static string strEnabled {
            get {
                return ResourceManager.GetString("strEnabled", resourceCulture);
            }
        }
        
        public static string strErrRep1 {
            get {
                return ResourceManager.GetString("strErrRep1", resourceCulture);
            }
        }
        
        public static string strErrRep10 {
            get {
                return ResourceManager.GetString("strErrRep10", resourceCulture);
            }
        }
        
        public static string strErrRep2 {
            get {
                return ResourceManager.GetString("strErrRep2", resourceCulture);
            }
        }
        
        public static string strErrRep3 {
            get {
                return ResourceManager.GetString("strErrRep3", resourceCulture);
            }
        }
        
        public static string strErrRep4 {
            get {
                return ResourceManager.GetString("strErrRep4", resourceCulture);
            }
        }
        
        public static string strErrRep5 {
            get {
                return ResourceManager.GetString("strErrRep5", resourceCulture);
            }
        }
        
        public static string strErrRep6 {
            get {
                return ResourceManager.GetString("strErrRep6", resourceCulture);
            }
        }
        
        public static string strErrRep7 {
            get {
                return ResourceManager.GetString("strErrRep7", resourceCulture);
            }
        }
        
        public static string strErrRep8 {
            get {
                return ResourceManager.GetString("strErrRep8", resourceCulture);
            }
        }
        
        public static string strErrRep9 {
            get {
                return ResourceManager.GetString("strErrRep9", resourceCulture);
            }
        }
        
        public static string strLeftward {
            get {
                return ResourceManager.GetString("strLeftward", resourceCulture);
            }
        }
        
        public static string strMainBtn1 {
            get {
                return ResourceManager.GetString("strMainBtn1", resourceCulture);
            }
        }
        
        public static string strMainBtn2 {
            get {
                return ResourceManager.GetString("strMainBtn2", resourceCulture);
            }
        }
        
        public static string strMainBtn3 {
            get {
                return ResourceManager.GetString("strMainBtn3", resourceCulture);
            }
        }
        
        public static string strMainBtn4 {
            get {
                return ResourceManager.GetString("strMainBtn4", resourceCulture);
            }
        }
        
        public static string strMainBtn5 {
            get {
                return ResourceManager.GetString("strMainBtn5", resourceCulture);
            }
        }
        
        public static string strMainBtn6 {
            get {
                return ResourceManager.GetString("strMainBtn6", resourceCulture);
            }
        }
        
        public static string strMainCb1 {
            get {
                return ResourceManager.GetString("strMainCb1", resourceCulture);
            }
        }
        
        public static string strMainCb2 {
            get {
                return ResourceManager.GetString("strMainCb2", resourceCulture);
            }
        }
        
        public static string strMainCb3 {
            get {
                return ResourceManager.GetString("strMainCb3", resourceCulture);
            }
        }
        
        public static string strMainCb4 {
            get {
                return ResourceManager.GetString("strMainCb4", resourceCulture);
            }
        }
        
        public static string strMainLabel1 {
            get {
                return ResourceManager.GetString("strMainLabel1", resourceCulture);
            }
        }
        
        public static string strMainLabel2 {
            get {
                return ResourceManager.GetString("strMainLabel2", resourceCulture);
            }
        }
        
        public static string strMainLabel3 {
            get {
                return ResourceManager.GetString("strMainLabel3", resourceCulture);
            }
        }
        
        public static string strMainLabel5 {
            get {
                return ResourceManager.GetString("strMainLabel5", resourceCulture);
            }
        }
        
        public static string strMainTab1 {
            get {
                return ResourceManager.GetString("strMainTab1", resourceCulture);
            }
        }
        
        public static string strMainTab2 {
            get {
                return ResourceManager.GetString("strMainTab2", resourceCulture);
            }
        }
        
        public static string strMainTab3 {
            get {
                return ResourceManager.GetString("strMainTab3", resourceCulture);
            }
        }
        
        public static string strMainTab4 {
            get {
                return ResourceManager.GetString("strMainTab4", resourceCulture);
            }
        }
        
        public static string strMainTab5 {
            get {
                return ResourceManager.GetString("strMainTab5", resourceCulture);
            }
        }
        
        public static string strMainTabHelp4 {
            get {
                return ResourceManager.GetString("strMainTabHelp4", resourceCulture);
            }
        }
        
        public static string strMenuAplr {
            get {
                return ResourceManager.GetString("strMenuAplr", resourceCulture);
            }
        }
        
        public static string strMenuBbak {
            get {
                return ResourceManager.GetString("strMenuBbak", resourceCulture);
            }
        }
        
        public static string strMenuBfwd {
            get {
                return ResourceManager.GetString("strMenuBfwd", resourceCulture);
            }
        }
        
        public static string strMenuChrm {
            get {
                return ResourceManager.GetString("strMenuChrm", resourceCulture);
            }
        }
        
        public static string strMenuCustom {
            get {
                return ResourceManager.GetString("strMenuCustom", resourceCulture);
            }
        }
        
        public static string strMenuFlip3d {
            get {
                return ResourceManager.GetString("strMenuFlip3d", resourceCulture);
            }
        }
        
        public static string strMenuIChrm {
            get {
                return ResourceManager.GetString("strMenuIChrm", resourceCulture);
            }
        }
        
        public static string strMenuLbtn {
            get {
                return ResourceManager.GetString("strMenuLbtn", resourceCulture);
            }
        }
        
        public static string strMenuLsnap {
            get {
                return ResourceManager.GetString("strMenuLsnap", resourceCulture);
            }
        }
        
        public static string strMenuMbtn {
            get {
                return ResourceManager.GetString("strMenuMbtn", resourceCulture);
            }
        }
        
        public static string strMenuNone {
            get {
                return ResourceManager.GetString("strMenuNone", resourceCulture);
            }
        }
        
        public static string strMenuRbtn {
            get {
                return ResourceManager.GetString("strMenuRbtn", resourceCulture);
            }
        }
        
        public static string strMenuRsnap {
            get {
                return ResourceManager.GetString("strMenuRsnap", resourceCulture);
            }
        }
        
        public static string strMenuStandard {
            get {
                return ResourceManager.GetString("strMenuStandard", resourceCulture);
            }
        }
        
        public static string strMenuStrt {
            get {
                return ResourceManager.GetString("strMenuStrt", resourceCulture);
            }
        }
        
        public static string strMoveCursor {
            get {
                return ResourceManager.GetString("strMoveCursor", resourceCulture);
            }
        }
        
        public static string strMoveMenu1 {
            get {
                return ResourceManager.GetString("strMoveMenu1", resourceCulture);
            }
        }
        
        public static string strMoveMenu2 {
            get {
                return ResourceManager.GetString("strMoveMenu2", resourceCulture);
            }
        }
        
        public static string strMovePointer {
            get {
                return ResourceManager.GetString("strMovePointer", resourceCulture);
            }
        }
        
        public static string strMoveScroll {
            get {
                return ResourceManager.GetString("strMoveScroll", resourceCulture);
            }
        }
        
        public static string strMoveWheel {
            get {
                return ResourceManager.GetString("strMoveWheel", resourceCulture);
            }
        }
        
        public static string strMoveWheelSI {
            get {
                return ResourceManager.GetString("strMoveWheelSI", resourceCulture);
            }
        }
        
        public static string strMoveWithAlt {
            get {
                return ResourceManager.GetString("strMoveWithAlt", resourceCulture);
            }
        }
        
        public static string strMoveWithCtrl {
            get {
                return ResourceManager.GetString("strMoveWithCtrl", resourceCulture);
            }
        }
        
        public static string strMoveWithLR {
            get {
                return ResourceManager.GetString("strMoveWithLR", resourceCulture);
            }
        }
        
        public static string strMoveWithNone {
            get {
                return ResourceManager.GetString("strMoveWithNone", resourceCulture);
            }
        }
        
        public static string strMoveWithShift {
            get {
                return ResourceManager.GetString("strMoveWithShift", resourceCulture);
            }
        }
        
        public static string strMsg1 {
            get {
                return ResourceManager.GetString("strMsg1", resourceCulture);
            }
        }
        
        public static string strMsg2 {
            get {
                return ResourceManager.GetString("strMsg2", resourceCulture);
            }
        }
        
        public static string strMsg3 {
            get {
                return ResourceManager.GetString("strMsg3", resourceCulture);
            }
        }
        
        public static string strMsg4 {
            get {
                return ResourceManager.GetString("strMsg4", resourceCulture);
            }
        }
        
        public static string strMsg5 {
            get {
                return ResourceManager.GetString("strMsg5", resourceCulture);
            }
        }
        
        public static string strMsg6 {
            get {
                return ResourceManager.GetString("strMsg6", resourceCulture);
            }
        }
        
        public static string strPan {
            get {
                return ResourceManager.GetString("strPan", resourceCulture);
            }
        }
        
        public static string strPanMenuAllPan {
            get {
                return ResourceManager.GetString("strPanMenuAllPan", resourceCulture);
            }
        }
        
        public static string strPanMenuAllSwipe {
            get {
                return ResourceManager.GetString("strPanMenuAllSwipe", resourceCulture);
            }
        }
        
        public static string strPanMenuLRPan {
            get {
                return ResourceManager.GetString("strPanMenuLRPan", resourceCulture);
            }
        }
        
        public static string strPanMenuUDPan {
            get {
                return ResourceManager.GetString("strPanMenuUDPan", resourceCulture);
            }
        }
        
        public static string strPinch {
            get {
                return ResourceManager.GetString("strPinch", resourceCulture);
            }
        }
        
        public static string strRightward {
            get {
                return ResourceManager.GetString("strRightward", resourceCulture);
            }
        }
        
        public static string strRotation {
            get {
                return ResourceManager.GetString("strRotation", resourceCulture);
            }
        }
        
        public static string strSetting1 {
            get {
                return ResourceManager.GetString("strSetting1", resourceCulture);
            }
        }
        
        public static string strSetting1_1 {
            get {
                return ResourceManager.GetString("strSetting1_1", resourceCulture);
            }
        }
        
        public static string strSetting1_2 {
            get {
                return ResourceManager.GetString("strSetting1_2", resourceCulture);
            }
        }
        
        public static string strSetting1_max {
            get {
                return ResourceManager.GetString("strSetting1_max", resourceCulture);
            }
        }
        
        public static string strSetting1_min {
            get {
                return ResourceManager.GetString("strSetting1_min", resourceCulture);
            }
        }
        
        public static string strSetting2 {
            get {
                return ResourceManager.GetString("strSetting2", resourceCulture);
            }
        }
        
        public static string strSetting2_1 {
            get {
                return ResourceManager.GetString("strSetting2_1", resourceCulture);
            }
        }
        
        public static string strSetting2_2 {
            get {
                return ResourceManager.GetString("strSetting2_2", resourceCulture);
            }
        }
        
        public static string strSetting2_max {
            get {
                return ResourceManager.GetString("strSetting2_max", resourceCulture);
            }
        }
        
        public static string strSetting2_min {
            get {
                return ResourceManager.GetString("strSetting2_min", resourceCulture);
            }
        }
        
        public static string strSetting3 {
            get {
                return ResourceManager.GetString("strSetting3", resourceCulture);
            }
        }
        
        public static string strSetting3_1_rev {
            get {
                return ResourceManager.GetString("strSetting3_1_rev", resourceCulture);
            }
        }
        
        public static string strSetting3_max {
            get {
                return ResourceManager.GetString("strSetting3_max", resourceCulture);
            }
        }
        
        public static string strSetting3_min {
            get {
                return ResourceManager.GetString("strSetting3_min", resourceCulture);
            }
        }
        
        public static string strSetting3_tip {
            get {
                return ResourceManager.GetString("strSetting3_tip", resourceCulture);
            }
        }
        
        public static string strSetting4 {
            get {
                return ResourceManager.GetString("strSetting4", resourceCulture);
            }
        }
        
        public static string strSetting4_1 {
            get {
                return ResourceManager.GetString("strSetting4_1", resourceCulture);
            }
        }
        
        public static string strSetting4_2 {
            get {
                return ResourceManager.GetString("strSetting4_2", resourceCulture);
            }
        }
        
        public static string strSetting4_3 {
            get {
                return ResourceManager.GetString("strSetting4_3", resourceCulture);
            }
        }
        
        public static string strSetting4_4 {
            get {
                return ResourceManager.GetString("strSetting4_4", resourceCulture);
            }
        }
        
        public static string strSetting5 {
            get {
                return ResourceManager.GetString("strSetting5", resourceCulture);
            }
        }
        
        public static string strSetting6 {
            get {
                return ResourceManager.GetString("strSetting6", resourceCulture);
            }
        }
        
        public static string strSetting6_1 {
            get {
                return ResourceManager.GetString("strSetting6_1", resourceCulture);
            }
        }
        
        public static string strSetting6_2 {
            get {
                return ResourceManager.GetString("strSetting6_2", resourceCulture);
            }
        }
        
        public static string strSettingDesc {
            get {
                return ResourceManager.GetString("strSettingDesc", resourceCulture);
            }
        }
        
        public static string strSwipe {
            get {
                return ResourceManager.GetString("strSwipe", resourceCulture);
            }
        }
        
        public static string strTapKeyAlt {
            get {
                return ResourceManager.GetString("strTapKeyAlt", resourceCulture);
            }
        }
        
        public static string strTapKeyCtrl {
            get {
                return ResourceManager.GetString("strTapKeyCtrl", resourceCulture);
            }
        }
        
        public static string strTapKeyLock {
            get {
                return ResourceManager.GetString("strTapKeyLock", resourceCulture);
            }
        }
        
        public static string strTapKeyShift {
            get {
                return ResourceManager.GetString("strTapKeyShift", resourceCulture);
            }
        }
        
        public static string strTapKeyWin {
            get {
                return ResourceManager.GetString("strTapKeyWin", resourceCulture);
            }
        }
        
        public static string strTapMenu1 {
            get {
                return ResourceManager.GetString("strTapMenu1", resourceCulture);
            }
        }
        
        public static string strTapMenu2 {
            get {
                return ResourceManager.GetString("strTapMenu2", resourceCulture);
            }
        }
        
        public static string strToBtm {
            get {
                return ResourceManager.GetString("strToBtm", resourceCulture);
            }
        }
        
        public static string strToTop {
            get {
                return ResourceManager.GetString("strToTop", resourceCulture);
            }
        }
        
        public static string strTrayMsg1 {
            get {
                return ResourceManager.GetString("strTrayMsg1", resourceCulture);
            }
        }
        
        public static string strTrayMsg2 {
            get {
                return ResourceManager.GetString("strTrayMsg2", resourceCulture);
            }
        }
        
        public static string strTrayMsg3 {
            get {
                return ResourceManager.GetString("strTrayMsg3", resourceCulture);
            }
        }
        
        public static string strTrayMsg4 {
            get {
                return ResourceManager.GetString("strTrayMsg4", resourceCulture);
            }
        }
        
        public static string strUp {
            get {
                return ResourceManager.GetString("strUp", resourceCulture);
            }
        }
        
        public static string strUpward {
            get {
                return ResourceManager.GetString("strUpward", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_BACK {
            get {
                return ResourceManager.GetString("strVK_BROWSER_BACK", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_FAVORITES {
            get {
                return ResourceManager.GetString("strVK_BROWSER_FAVORITES", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_FORWARD {
            get {
                return ResourceManager.GetString("strVK_BROWSER_FORWARD", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_HOME {
            get {
                return ResourceManager.GetString("strVK_BROWSER_HOME", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_REFRESH {
            get {
                return ResourceManager.GetString("strVK_BROWSER_REFRESH", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_SEARCH {
            get {
                return ResourceManager.GetString("strVK_BROWSER_SEARCH", resourceCulture);
            }
        }
        
        public static string strVK_BROWSER_STOP {
            get {
                return ResourceManager.GetString("strVK_BROWSER_STOP", resourceCulture);
            }
        }
        
        public static string strVK_DOWN {
            get {
                return ResourceManager.GetString("strVK_DOWN", resourceCulture);
            }
        }
        
        public static string strVK_LBUTTON {
            get {
                return ResourceManager.GetString("strVK_LBUTTON", resourceCulture);
            }
        }
        
        public static string strVK_LCONTROL {
            get {
                return ResourceManager.GetString("strVK_LCONTROL", resourceCulture);
            }
        }
        
        public static string strVK_LEFT {
            get {
                return ResourceManager.GetString("strVK_LEFT", resourceCulture);
            }
        }
        
        public static string strVK_LMENU {
            get {
                return ResourceManager.GetString("strVK_LMENU", resourceCulture);
            }
        }
        
        public static string strVK_LSHIFT {
            get {
                return ResourceManager.GetString("strVK_LSHIFT", resourceCulture);
            }
        }
        
        public static string strVK_MBUTTON {
            get {
                return ResourceManager.GetString("strVK_MBUTTON", resourceCulture);
            }
        }
        
        public static string strVK_MEDIA_NEXT_TRACK {
            get {
                return ResourceManager.GetString("strVK_MEDIA_NEXT_TRACK", resourceCulture);
            }
        }
        
        public static string strVK_MEDIA_PLAY_PAUSE {
            get {
                return ResourceManager.GetString("strVK_MEDIA_PLAY_PAUSE", resourceCulture);
            }
        }
        
        public static string strVK_MEDIA_PREV_TRACK {
            get {
                return ResourceManager.GetString("strVK_MEDIA_PREV_TRACK", resourceCulture);
            }
        }
        
        public static string strVK_MEDIA_STOP {
            get {
                return ResourceManager.GetString("strVK_MEDIA_STOP", resourceCulture);
            }
        }
        
        public static string strVK_None {
            get {
                return ResourceManager.GetString("strVK_None", resourceCulture);
            }
        }
        
        public static string strVK_RBUTTON {
            get {
                return ResourceManager.GetString("strVK_RBUTTON", resourceCulture);
            }
        }
        
        public static string strVK_RCONTROL {
            get {
                return ResourceManager.GetString("strVK_RCONTROL", resourceCulture);
            }
        }
        
        public static string strVK_RIGHT {
            get {
                return ResourceManager.GetString("strVK_RIGHT", resourceCulture);
            }
        }
        
        public static string strVK_RMENU {
            get {
                return ResourceManager.GetString("strVK_RMENU", resourceCulture);
            }
        }
        
        public static string strVK_RSHIFT {
            get {
                return ResourceManager.GetString("strVK_RSHIFT", resourceCulture);
            }
        }
        
        public static string strVK_UP {
            get {
                return ResourceManager.GetString("strVK_UP", resourceCulture);
            }
        }
        
        public static string strVK_VOLUME_DOWN {
            get {
                return ResourceManager.GetString("strVK_VOLUME_DOWN", resourceCulture);
            }
        }
        
        public static string strVK_VOLUME_MUTE {
            get {
                return ResourceManager.GetString("strVK_VOLUME_MUTE", resourceCulture);
            }
        }
        
        public static string strVK_VOLUME_UP {
            get {
                return ResourceManager.GetString("strVK_VOLUME_UP", resourceCulture);
            }
        }
        
        public static string strVK_XBUTTON1 {
            get {
                return ResourceManager.GetString("strVK_XBUTTON1", resourceCulture);
            }
        }
        
        public static string strVK_XBUTTON2 {
            get {
                return ResourceManager.GetString("strVK_XBUTTON2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に型指定されたローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Icon TrayIcon1 {
            get {
                object obj = ResourceManager.GetObject("TrayIcon1", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に型指定されたローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Icon TrayIcon2 {
            get {
                object obj = ResourceManager.GetObject("TrayIcon2", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Icon に型指定されたローカライズされたリソースを検索します。
        /// </summary>
        public static global::System.Drawing.Icon TrayIcon3 {
            get {
                object obj = ResourceManager.GetObject("TrayIcon3", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
