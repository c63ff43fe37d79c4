using System;
using System.Runtime.InteropServices;
using NorriTro;

namespace NKeystrokeSimulator
{
    /// <summary>
    /// Key strokes through SendInput. The low 16 bits of a vk are the virtual key; a vk that
    /// carries KeyInfo.Extended is sent with the extended-key flag.
    /// </summary>
    public class KeystrokeSimulator
    {
        private const uint INPUT_KEYBOARD = 1;
        private const uint KEYEVENTF_EXTENDEDKEY = 0x0001;
        private const uint KEYEVENTF_KEYUP = 0x0002;
        private const uint MAPVK_VK_TO_VSC = 0;

        [StructLayout(LayoutKind.Sequential)]
        private struct KEYBDINPUT
        {
            public ushort wVk;
            public ushort wScan;
            public uint dwFlags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        // The keyboard record is 8 bytes shorter than the mouse record in INPUT's union; the
        // padding gives INPUT's size on 32 and 64 bits.
        [StructLayout(LayoutKind.Sequential)]
        private struct INPUT
        {
            public uint type;
            public KEYBDINPUT ki;
            public int padding1;
            public int padding2;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint nInputs, INPUT[] pInputs, int cbSize);

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);

        public static void keyDown(vk key)
        {
            send(key, 0);
        }

        public static void keyUp(vk key)
        {
            send(key, KEYEVENTF_KEYUP);
        }

        private static void send(vk key, uint flags)
        {
            uint code = (uint)key & 0xffff;
            if (((int)key & KeyInfo.Extended) != 0) {
                flags |= KEYEVENTF_EXTENDEDKEY;
            }
            INPUT[] input = new INPUT[1];
            input[0].type = INPUT_KEYBOARD;
            input[0].ki.wVk = (ushort)code;
            input[0].ki.wScan = (ushort)MapVirtualKey(code, MAPVK_VK_TO_VSC);
            input[0].ki.dwFlags = flags;
            SendInput(1, input, Marshal.SizeOf(typeof(INPUT)));
        }
    }
}
