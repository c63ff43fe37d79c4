using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Controls;
using NMouseController;
using NKeystrokeSimulator;
using NMultiTouchController;

namespace NorriTro
{
    /// <summary>
    /// Turns the received gestures into mouse, keyboard and touch input, by the setting of the
    /// program in the foreground, else by the standard setting. Runs on NorriTroComm's receive
    /// thread.
    /// </summary>
    public class NorriTroEventProc
    {
        /// <summary>
        /// Above 0, only that many entries from the top of the application list are matched.
        /// </summary>
        public static int iMaxSettings = 0;

        private const string storeApps = "Windows Store apps::standard";
        private const string storeAppsClass = "Windows.UI.Core.CoreWindow";

        /// <summary>
        /// What one pan, pinch or rotation keeps between its events.
        /// </summary>
        private class Gesture
        {
            // the held key that is down, VK_None when none is
            public vk heldKey = vk.VK_None;
            public bool touch = false;
            // points gathered toward the next pixel, notch or arrow
            public double x = 0, y = 0;
            // the scale or rotation of the last event
            public double last = 0;
        }
        private static Gesture pan = new Gesture();
        private static Gesture pinch = new Gesture();
        private static Gesture rotation = new Gesture();

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        /// <summary>
        /// Tags 0 to 5: up and down of the left, right and middle button.
        /// </summary>
        public static void procNorritroButton(NorriTroEvent e)
        {
            vk[] buttons = { vk.VK_LBUTTON, vk.VK_RBUTTON, vk.VK_MBUTTON };
            if ((e.type & 1) != 0) {
                keyDown(buttons[e.type / 2]);
            } else {
                keyUp(buttons[e.type / 2]);
            }
        }

        /// <summary>
        /// A tap of numFinger fingers, acted on when it was held no longer than tapRange / 16
        /// seconds.
        /// </summary>
        public static void procNorritroDownUp(NorriTroEventDownUp e)
        {
            SettingValue setting = getSetting();
            TapInfo info = setting.getTapInfo(e.numFinger);
            if (info != null && e.delay <= setting.tapRange / 16) {
                tap(info);
            }
        }

        /// <summary>
        /// Direction 1 up, 2 down, 4 left, 8 right; acted on only where the pan mode gives that
        /// direction a swipe.
        /// </summary>
        public static void procNorritroSwipe(NorriTroEventSwipe e)
        {
            PanInfo info = getSetting().getPanInfo(e.numFinger);
            if (info == null) return;
            bool horizontal = (e.direction == 4 || e.direction == 8);
            bool vertical = (e.direction == 1 || e.direction == 2);
            if ((info.type == PanSetting.PanType.SWIPE_KEY && horizontal)
                || (info.type == PanSetting.PanType.SWIPE_WHEEL && vertical)
                || info.type == PanSetting.PanType.EDGE_SCROLL) {
                TapInfo tapInfo = info.getTapInfo(e.direction);
                if (tapInfo != null) {
                    tap(tapInfo);
                }
            }
        }

        /// <summary>
        /// numFinger is negative on the last event of a pan; a mode with swipes on one axis moves
        /// along the other alone. Touch drags the two contacts by the translation.
        /// </summary>
        public static void procNorritroPan(NorriTroEventPan e)
        {
            SettingValue setting = getSetting();
            PanInfo info = setting.getPanInfo(Math.Abs(e.numFinger));
            if (info != null && info.type >= PanSetting.PanType.PAN && info.type <= PanSetting.PanType.SWIPE_WHEEL) {
                double x = (info.type != PanSetting.PanType.SWIPE_KEY) ? e.translationX : 0;
                double y = (info.type != PanSetting.PanType.SWIPE_WHEEL) ? e.translationY : 0;
                double speed = Math.Sqrt(e.velocityX * e.velocityX + e.velocityY * e.velocityY);
                MoveInfo moveInfo = info.getMoveInfo();
                move(pan, moveInfo, x, y, speed, setting, setting.panRange, setting.bPanReverse);
                if (isTouch(pan, moveInfo)) {
                    hold(pan, moveInfo);
                    MultiTouchController.moveBy(x, y);
                }
            }
            if (e.numFinger < 0) {
                finish(pan);
            }
        }

        /// <summary>
        /// A growing pinch moves up. State 1 begins, 3 and above end.
        /// </summary>
        public static void procNorritroPinch(NorriTroEventPinch e)
        {
            SettingValue setting = getSetting();
            MoveInfo info = setting.getPinchInfo();
            if (e.state == 1) {
                pinch.last = 1;
            }
            double amount = (e.scale - pinch.last) * 100;
            pinch.last = e.scale;
            move(pinch, info, 0, -amount, Math.Abs(e.velocity) * 100, setting, setting.pinchRange, setting.bPinchReverse);
            if (isTouch(pinch, info)) {
                hold(pinch, info);
                MultiTouchController.setScale(e.scale);
            }
            if (e.state >= 3) {
                finish(pinch);
            }
        }

        /// <summary>
        /// A clockwise rotation moves right. State 1 begins, 3 and above end.
        /// </summary>
        public static void procNorritroRotation(NorriTroEventRotation e)
        {
            SettingValue setting = getSetting();
            MoveInfo info = setting.getRotationInfo();
            if (e.state == 1) {
                rotation.last = 0;
            }
            double amount = (e.rotation - rotation.last) * 100;
            rotation.last = e.rotation;
            move(rotation, info, amount, 0, Math.Abs(e.velocity) * 100, setting, setting.rotationRange, setting.bRotateReverse);
            if (isTouch(rotation, info)) {
                hold(rotation, info);
                MultiTouchController.setAngle(e.rotation);
            }
            if (e.state >= 3) {
                finish(rotation);
            }
        }

        public static void procNorritroKeyDown(NorriTroEventKeyDown e)
        {
            if (e.keyIndex < KeyInfo.keyInfoList.Length) {
                keyDown(KeyInfo.keyInfoList[e.keyIndex].keyCode);
            }
        }

        public static void procNorritroKeyUp(NorriTroEventKeyUp e)
        {
            if (e.keyIndex < KeyInfo.keyInfoList.Length) {
                keyUp(KeyInfo.keyInfoList[e.keyIndex].keyCode);
            }
        }

        //--------------------------------

        /// <summary>
        /// The first enabled entry of the application list that names the program in the
        /// foreground, else the standard setting.
        /// </summary>
        private static SettingValue getSetting()
        {
            SettingValue setting = StandardSetting.currentSetting;
            ListBox list = MainWindow.aplList;
            string path = getForegroundPath();
            if (list == null || path == null) {
                return setting;
            }
            // The list belongs to the UI thread.
            return list.Dispatcher.Invoke<SettingValue>(() => {
                int count = 0;
                foreach (AplList item in list.Items) {
                    if (iMaxSettings > 0 && count++ >= iMaxSettings) break;
                    if (item.IsTarget(path)) return item;
                }
                return setting;
            });
        }

        private static string getForegroundPath()
        {
            IntPtr hWnd = GetForegroundWindow();
            if (hWnd == IntPtr.Zero) {
                return null;
            }
            StringBuilder className = new StringBuilder(256);
            GetClassName(hWnd, className, className.Capacity);
            if (className.ToString() == storeAppsClass) {
                return storeApps;
            }
            try {
                uint processId;
                GetWindowThreadProcessId(hWnd, out processId);
                return Process.GetProcessById((int)processId).MainModule.FileName;
            } catch (Exception) {
                // a process that this one may not read
                return null;
            }
        }

        /// <summary>
        /// Modifiers down, the key down and up, modifiers up. With lock and a modifier, the first
        /// use leaves the modifiers down and the next presses the key and releases them.
        /// </summary>
        private static void tap(TapInfo info)
        {
            ComboItem item = info.selectedItem;
            if (item == null) return;
            bool locking = item.bLock && (item.bCtrl || item.bAlt || item.bShift || item.bWindows);
            if (locking && !info.toggleLock) {
                modifiers(item, true);
                info.toggleLock = true;
                return;
            }
            if (!locking) {
                modifiers(item, true);
            }
            keyDown(item.key);
            keyUp(item.key);
            modifiers(item, false);
            info.toggleLock = false;
        }

        private static void modifiers(ComboItem item, bool down)
        {
            vk[] keys = {
                item.bCtrl ? vk.VK_LCONTROL : vk.VK_None,
                item.bAlt ? vk.VK_LMENU : vk.VK_None,
                item.bShift ? vk.VK_LSHIFT : vk.VK_None,
                item.bWindows ? vk.VK_LWIN : vk.VK_None
            };
            for (int i = 0; i < keys.Length; i++) {
                if (down) {
                    keyDown(keys[i]);
                } else {
                    keyUp(keys[keys.Length - 1 - i]);
                }
            }
        }

        /// <summary>
        /// x and y are the gesture's amount in points, right and down positive. Touch is left to
        /// the caller.
        /// </summary>
        private static void move(Gesture g, MoveInfo info, double x, double y, double speed, SettingValue setting, double range, bool reverse)
        {
            if (info == null || info.type <= (int)MoveSetting.InputType.NONE) return;
            if (reverse) {
                x = -x;
                y = -y;
            }
            // points to pixels, or to notches and arrows for each 20 points; the scroll sends
            // each 1/120 of a notch at once
            MoveSetting.InputType type = (MoveSetting.InputType)info.type;
            double factor = range / 8, unit = 20;
            switch (type) {
            case MoveSetting.InputType.POINTER:
                factor = setting.cursorSpeed1 / 8 * (1 + speed * setting.cursorSpeed2 / 8000);
                unit = 1;
                break;
            case MoveSetting.InputType.SCROLL:
                unit = 20.0 / 120;
                break;
            case MoveSetting.InputType.TOUCH:
                return;
            }
            g.x += x * factor;
            g.y += y * factor;
            int dx = take(ref g.x, unit), dy = take(ref g.y, unit);
            if (dx == 0 && dy == 0) return;
            hold(g, info);
            switch (type) {
            case MoveSetting.InputType.POINTER:
                MouseController.move(dx, dy);
                break;
            case MoveSetting.InputType.WHEEL:
            case MoveSetting.InputType.SCROLL:
                // The content follows the finger: a finger moving down turns the wheel up, one
                // moving right tilts it left.
                int delta = (type == MoveSetting.InputType.WHEEL) ? 120 : 1;
                MouseController.hWheel(-dx * delta);
                MouseController.wheel(dy * delta);
                break;
            case MoveSetting.InputType.ARROW_KEY:
                pressArrow(dx, vk.VK_LEFT, vk.VK_RIGHT);
                pressArrow(dy, vk.VK_UP, vk.VK_DOWN);
                break;
            }
        }

        /// <summary>
        /// The held key down right before the gesture's first input, so a gesture that sends
        /// nothing presses no key.
        /// </summary>
        private static void hold(Gesture g, MoveInfo info)
        {
            if (g.heldKey == vk.VK_None && info.key > 0 && info.key < MoveSetting.holdKeys.Length) {
                g.heldKey = MoveSetting.holdKeys[info.key];
                keyDown(g.heldKey);
            }
        }

        private static bool isTouch(Gesture g, MoveInfo info)
        {
            g.touch |= (info != null && info.type == (int)MoveSetting.InputType.TOUCH);
            return g.touch;
        }

        /// <summary>
        /// The held key up and the touch contacts lifted at the gesture's end.
        /// </summary>
        private static void finish(Gesture g)
        {
            keyUp(g.heldKey);
            g.heldKey = vk.VK_None;
            if (g.touch) {
                MultiTouchController.end();
                g.touch = false;
            }
            g.x = 0;
            g.y = 0;
        }

        /// <summary>
        /// Takes the whole units out of what is gathered and returns their count, signed.
        /// </summary>
        private static int take(ref double gathered, double unit)
        {
            int count = (int)(gathered / unit);
            gathered -= count * unit;
            return count;
        }

        private static void pressArrow(int count, vk negative, vk positive)
        {
            vk key = (count < 0) ? negative : positive;
            for (int i = 0; i < Math.Abs(count); i++) {
                keyDown(key);
                keyUp(key);
            }
        }

        /// <summary>
        /// Mouse buttons go to the mouse, other keys to the keyboard; VK_None does nothing.
        /// </summary>
        private static void keyDown(vk key)
        {
            if (key != vk.VK_None && !MouseController.buttonDown(key)) {
                KeystrokeSimulator.keyDown(key);
            }
        }

        private static void keyUp(vk key)
        {
            if (key != vk.VK_None && !MouseController.buttonUp(key)) {
                KeystrokeSimulator.keyUp(key);
            }
        }
    }
}
