/*
 * Pairs each virtual-key code with a display name and keeps a fixed, ordered table of these pairs
 * for key pickers. AplTapSetting sets the table as a combo box's ItemsSource, so a position in
 * keyInfoList is also that combo box's SelectedIndex. Every lookup is a linear scan over the
 * table, from key to index, from key to name, or from index to name. Some names are read from
 * Properties.Resources and so follow the resource culture, while the others are fixed strings.
 */
using System.Net.Sockets;
using System.Windows.Controls;
using System.Windows;

namespace NorriTro
{
    public class KeyInfo
    {
        /// <summary>
        /// The lookups below compare this field with ==, so if two entries shared a code, only the
        /// first could be found by code.
        /// </summary>
        public vk keyCode;
        public string keyName;

        public KeyInfo(vk keyCode, string keyName)
        {
            this.keyCode = keyCode;
            this.keyName = keyName;
        }
        public const int Extended = 0x00010000;

        /// <summary>
        /// Order matters: getIndex returns positions in this array and the key combo box lists
        /// entries in this order, so inserting an entry shifts the index of every entry after it.
        /// Entry 0 is VK_None. Resource-backed names are fetched once, when the static initializer
        /// runs.
        /// </summary>
        public static readonly KeyInfo[] keyInfoList = 
        {
new KeyInfo(vk.VK_None, Properties.Resources.strVK_None),
new KeyInfo(vk.VK_LBUTTON, Properties.Resources.strVK_LBUTTON),
new KeyInfo(vk.VK_RBUTTON, Properties.Resources.strVK_RBUTTON),
new KeyInfo(vk.VK_MBUTTON, Properties.Resources.strVK_MBUTTON),
new KeyInfo(vk.VK_XBUTTON1, Properties.Resources.strVK_XBUTTON1),
new KeyInfo(vk.VK_XBUTTON2, Properties.Resources.strVK_XBUTTON2),
new KeyInfo(vk.VK_BACK, "Backspace"),
new KeyInfo(vk.VK_TAB, "Tab"),
new KeyInfo(vk.VK_RETURN, "Enter"),
new KeyInfo(vk.VK_ESCAPE, "Esc"),
new KeyInfo(vk.VK_SPACE, "Space"),
new KeyInfo(vk.VK_PRIOR, "PageUp"),
new KeyInfo(vk.VK_NEXT, "PageDown"),
new KeyInfo(vk.VK_END, "End"),
new KeyInfo(vk.VK_HOME, "Home"),
new KeyInfo(vk.VK_LEFT, Properties.Resources.strVK_LEFT),
new KeyInfo(vk.VK_UP, Properties.Resources.strVK_UP),
new KeyInfo(vk.VK_RIGHT, Properties.Resources.strVK_RIGHT),
new KeyInfo(vk.VK_DOWN, Properties.Resources.strVK_DOWN),
new KeyInfo(vk.VK_INSERT, "Insert"),
new KeyInfo(vk.VK_DELETE, "Delete"),
new KeyInfo(vk.VK_LSHIFT, Properties.Resources.strVK_LSHIFT),
new KeyInfo(vk.VK_RSHIFT, Properties.Resources.strVK_RSHIFT),
new KeyInfo(vk.VK_LCONTROL, Properties.Resources.strVK_LCONTROL),
new KeyInfo(vk.VK_RCONTROL, Properties.Resources.strVK_RCONTROL),
new KeyInfo(vk.VK_LMENU, Properties.Resources.strVK_LMENU),
new KeyInfo(vk.VK_RMENU, Properties.Resources.strVK_RMENU),
new KeyInfo(vk.VK_LWIN, "Windows"),
new KeyInfo(vk.VK_OEM_1, ":"),
new KeyInfo(vk.VK_OEM_PLUS, "+"),
new KeyInfo(vk.VK_OEM_MINUS, "-"),
new KeyInfo(vk.VK_OEM_COMMA, ","),
new KeyInfo(vk.VK_OEM_PERIOD, "."),
new KeyInfo(vk.VK_OEM_2, "/"),

new KeyInfo(vk.VK_0, "0"),
new KeyInfo(vk.VK_1, "1"),
new KeyInfo(vk.VK_2, "2"),
new KeyInfo(vk.VK_3, "3"),
new KeyInfo(vk.VK_4, "4"),
new KeyInfo(vk.VK_5, "5"),
new KeyInfo(vk.VK_6, "6"),
new KeyInfo(vk.VK_7, "7"),
new KeyInfo(vk.VK_8, "8"),
new KeyInfo(vk.VK_9, "9"),

new KeyInfo(vk.VK_A, "A"),
new KeyInfo(vk.VK_B, "B"),
new KeyInfo(vk.VK_C, "C"),
new KeyInfo(vk.VK_D, "D"),
new KeyInfo(vk.VK_E, "E"),
new KeyInfo(vk.VK_F, "F"),
new KeyInfo(vk.VK_G, "G"),
new KeyInfo(vk.VK_H, "H"),
new KeyInfo(vk.VK_I, "I"),
new KeyInfo(vk.VK_J, "J"),
new KeyInfo(vk.VK_K, "K"),
new KeyInfo(vk.VK_L, "L"),
new KeyInfo(vk.VK_M, "M"),
new KeyInfo(vk.VK_N, "N"),
new KeyInfo(vk.VK_O, "O"),
new KeyInfo(vk.VK_P, "P"),
new KeyInfo(vk.VK_Q, "Q"),
new KeyInfo(vk.VK_R, "R"),
new KeyInfo(vk.VK_S, "S"),
new KeyInfo(vk.VK_T, "T"),
new KeyInfo(vk.VK_U, "U"),
new KeyInfo(vk.VK_V, "V"),
new KeyInfo(vk.VK_W, "W"),
new KeyInfo(vk.VK_X, "X"),
new KeyInfo(vk.VK_Y, "Y"),
new KeyInfo(vk.VK_Z, "Z"),

new KeyInfo(vk.VK_NUMPAD0,  "0(10key)"),
new KeyInfo(vk.VK_NUMPAD1,  "1(10key)"),
new KeyInfo(vk.VK_NUMPAD2,  "2(10key)"),
new KeyInfo(vk.VK_NUMPAD3,  "3(10key)"),
new KeyInfo(vk.VK_NUMPAD4,  "4(10key)"),
new KeyInfo(vk.VK_NUMPAD5,  "5(10key)"),
new KeyInfo(vk.VK_NUMPAD6,  "6(10key)"),
new KeyInfo(vk.VK_NUMPAD7,  "7(10key)"),
new KeyInfo(vk.VK_NUMPAD8,  "8(10key)"),
new KeyInfo(vk.VK_NUMPAD9,  "9(10key)"),
new KeyInfo(vk.VK_ADD, "+(10key)"),
new KeyInfo(vk.VK_SUBTRACT,  "-(10key)"),
new KeyInfo(vk.VK_MULTIPLY,  "*(10key)"),
new KeyInfo(vk.VK_DIVIDE,  "/(10key)"),
new KeyInfo(vk.VK_DECIMAL, ".(10key)"),
new KeyInfo(vk.VK_SEPARATOR,  "Enter(10key)"),

new KeyInfo(vk.VK_F1,  "F1"),
new KeyInfo(vk.VK_F2,  "F2"),
new KeyInfo(vk.VK_F3,  "F3"),
new KeyInfo(vk.VK_F4,  "F4"),
new KeyInfo(vk.VK_F5,  "F5"),
new KeyInfo(vk.VK_F6,  "F6"),
new KeyInfo(vk.VK_F7,  "F7"),
new KeyInfo(vk.VK_F8,  "F8"),
new KeyInfo(vk.VK_F9,  "F9"),
new KeyInfo(vk.VK_F10, "F10"),
new KeyInfo(vk.VK_F11, "F11"),
new KeyInfo(vk.VK_F12, "F12"),

new KeyInfo(vk.VK_BROWSER_BACK, Properties.Resources.strVK_BROWSER_BACK),
new KeyInfo(vk.VK_BROWSER_FORWARD, Properties.Resources.strVK_BROWSER_FORWARD),
new KeyInfo(vk.VK_BROWSER_REFRESH, Properties.Resources.strVK_BROWSER_REFRESH),
new KeyInfo(vk.VK_BROWSER_STOP, Properties.Resources.strVK_BROWSER_STOP),
new KeyInfo(vk.VK_BROWSER_SEARCH, Properties.Resources.strVK_BROWSER_SEARCH),
new KeyInfo(vk.VK_BROWSER_FAVORITES, Properties.Resources.strVK_BROWSER_FAVORITES),
new KeyInfo(vk.VK_BROWSER_HOME, Properties.Resources.strVK_BROWSER_HOME),
new KeyInfo(vk.VK_VOLUME_MUTE, Properties.Resources.strVK_VOLUME_MUTE),
new KeyInfo(vk.VK_VOLUME_DOWN, Properties.Resources.strVK_VOLUME_DOWN),
new KeyInfo(vk.VK_VOLUME_UP, Properties.Resources.strVK_VOLUME_UP),
new KeyInfo(vk.VK_MEDIA_NEXT_TRACK, Properties.Resources.strVK_MEDIA_NEXT_TRACK),
new KeyInfo(vk.VK_MEDIA_PREV_TRACK, Properties.Resources.strVK_MEDIA_PREV_TRACK),
new KeyInfo(vk.VK_MEDIA_STOP, Properties.Resources.strVK_MEDIA_STOP),
new KeyInfo(vk.VK_MEDIA_PLAY_PAUSE, Properties.Resources.strVK_MEDIA_PLAY_PAUSE)
        };

        /// <summary>
        /// Returns the position of the first entry whose keyCode equals key, e.g. VK_TAB gives 7
        /// with the table as it stands. A code with no entry gives -1, which as a combo box
        /// SelectedIndex means no selection.
        /// </summary>
        public static int getIndex(vk key)
        {
            for (int index = 0; index < keyInfoList.Length; index++)
            {
                if (keyInfoList[index].keyCode == key) return index;
            }

            return -1;
        }

        /// <summary>
        /// There is no range check, so -1 from getIndex or an index past the end throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string getStringFromIndex(int index)
        {
            return keyInfoList[index].keyName;
        }

        /// <summary>
        /// Uses the same scan as getIndex but returns the name, and a code with no entry yields an
        /// empty string rather than null.
        /// </summary>
        public static string getStringFromKeyCode(vk key)
        {
            foreach (KeyInfo info in keyInfoList)
            {
                if (info.keyCode == key) return info.keyName;
            }

            return "";
        }

        /// <summary>
        /// A combo box bound to keyInfoList without a display member shows each entry through
        /// ToString, so the list shows names.
        /// </summary>
        public override string ToString()
        {
            return keyName;
        }
    }
}
