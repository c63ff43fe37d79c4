/*
 * Keeps one instance of the program running and brings its window forward when the program is
 * launched again, using a named auto-reset event. The constructor calls checkMultipleStart. That
 * either creates the event and starts EventReceiveThread, or signals the existing event and shuts
 * the new instance down. The static hEventWait and bThLoop are shared by the constructor, the
 * waiting thread and App_Exit.
 */
using System;
using System.Windows;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Threading;

namespace NorriTro
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private App()
        {
            // False means another instance owns the event; clearing hEventWait keeps App_Exit from
            // setting that instance's event.
            if (checkMultipleStart() == false)
            {
                hEventWait = null;
                Shutdown();
            }
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            if (hEventWait != null) {
                // bThLoop must be cleared before Set, because the woken thread checks it right
                // after WaitOne and then leaves its loop; as a foreground thread it would
                // otherwise keep the process alive.
                bThLoop = false;
                hEventWait.Set();
            }
        }

        // イベント待ち受けスレッドを開始（２重起動防止）
        private bool checkMultipleStart()
        {
            bool bOpenEvent = false;
            bool bAccessFault = false;
            hEventWait = null;
            try
            {   // 名前付きイベントを開く
                // This open asks for synchronize and modify rights, which the first instance
                // denies to the current user, so a relaunch by that user normally ends up in the
                // UnauthorizedAccessException branch.
                hEventWait = EventWaitHandle.OpenExisting(ewhName);
            }
            catch (WaitHandleCannotBeOpenedException){
                // イベントが無かった(２重起動ではない！)
                bOpenEvent = true;
            }
            catch (UnauthorizedAccessException){
                // そのままでは開けない（異なる権限レベル）
                bAccessFault = true;
            }
            if (bOpenEvent == false) {
                if(bAccessFault) {
                    // ２重起動だが、異なる権限レベルなので、権限を書き換えてから通知する
                    try
                    {   // 名前付きイベントを開く（権限設定所望なので通常と方法を変える）
                        hEventWait = EventWaitHandle.OpenExisting(ewhName, EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.ChangePermissions);
                        // イベントの権限を書き換える
                        EventWaitHandleSecurity ews = hEventWait.GetAccessControl();
                        string userName = Environment.UserDomainName + "\\" + Environment.UserName;
                        var rule = new EventWaitHandleAccessRule(userName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Deny);
                        // Swapping the Deny entry for an Allow on the same rights lets the plain
                        // OpenExisting below get a handle that can call Set; the change is written
                        // to the event itself, so later launches open it on the first try.
                        ews.RemoveAccessRule(rule);
                        rule = new EventWaitHandleAccessRule(userName, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);
                        ews.AddAccessRule(rule);
                        hEventWait.SetAccessControl(ews);
                        // IDLE状態のイベントを開く
                        hEventWait = EventWaitHandle.OpenExisting(ewhName);
                    }
                    catch(UnauthorizedAccessException) {
                        return false;
                    }
                }
                hEventWait.Set();
                return false;
            }
            // イベントが無かった(２重起動ではない！)
            string un = Environment.UserDomainName + "\\" + Environment.UserName;
            var es = new EventWaitHandleSecurity();
            // 他所から操作できない権限とする
            var rule1 = new EventWaitHandleAccessRule(un, EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Deny);
            es.AddAccessRule(rule1);
            rule1 = new EventWaitHandleAccessRule(un, EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.ChangePermissions, AccessControlType.Allow);
            es.AddAccessRule(rule1);
            // 名前付きイベント（自動リセット）を作成
            hEventWait = new EventWaitHandle(false, EventResetMode.AutoReset, ewhName, out bOpenEvent, es);
            // createdNew is false if another process created the event after the OpenExisting
            // attempt; that process then owns it, so this instance shuts down without signalling.
            if (bOpenEvent == false){
                return false;
            }
            // イベント待ち受けスレッド作成
            Thread th = new Thread(EventReceiveThread);
            th.Start();
            return true;
        }

        // 別instanceの通知を受けて既存のWindowを表示するスレッド
        private static void EventReceiveThread()
        {
            // スレッドループ
            bThLoop = true;
            while(bThLoop)
            {
                // シグナルを待ち受ける
                hEventWait.WaitOne();
                if (bThLoop)
                {    // 正規シグナル（終了ではない）
                    // A signal that comes before MainWindow.window is assigned is dropped.
                    MainWindow mainWindow = NorriTro.MainWindow.window;
                    if (mainWindow == null) continue;
                    // On this worker thread CheckAccess is false, so showWindow is queued on the
                    // window's UI thread through BeginInvoke.
                    if (mainWindow.Dispatcher.CheckAccess())
                    {
                        mainWindow.showWindow();
                    }
                    else
                    {   // このスレッドからは実行出来ないので対象スレッドへ転送する
                        mainWindow.Dispatcher.BeginInvoke(new showWindowDelegate(mainWindow.showWindow));
                    }
                }
            }
        }
        private delegate void showWindowDelegate();

        /// <summary>
        /// Every instance must use this same name, since the named event is how a relaunch finds
        /// the running one.
        /// </summary>
        private static string ewhName = "TapMouseReceiverWaitHandle";

        private static bool bThLoop = false;
        private static EventWaitHandle hEventWait = null;
    }
}
