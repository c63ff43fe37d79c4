/*
 * Edits one tap or swipe action as a key plus Ctrl, Alt, Shift, Windows and lock flags, chosen
 * either from a preset list or built as a custom combination. Two radio buttons switch between the
 * preset combo box and the custom panel of key list and check boxes. Both modes read and write the
 * shared customItem, while selectedItem tracks whichever entry is in effect. The preset combo
 * holds the preset array chosen by MainWindow.bWin8 plus at most one trailing entry, which is
 * customItem itself, so editing customItem also changes that entry. ComboItem carries the values,
 * compares them by key and flags, and builds the text shown in label2.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Security.Permissions;
using System.Xml;
using System.Windows.Markup;
using NorriTro.Properties;

namespace NorriTro
{
    /// <summary>
    /// TapSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class TapSetting : UserControl, TapInfo
    {
        // 컨트롤 생성 식별 인덱스. 사용 예) TapSetting의 라디오버튼 컨트롤의 그룹네임을 식별
        private static Int32 identityIndex = 0;

        //-----------------------------------------------------------
        // Tap Title
        //-----------------------------------------------------------
        public static readonly DependencyProperty TapTitleProperty =
          DependencyProperty.Register("TapTitle",
                                       typeof(string),
                                       typeof(TapSetting),
                                       new FrameworkPropertyMetadata(null,
                                                                     FrameworkPropertyMetadataOptions.AffectsRender,
                                                                     new PropertyChangedCallback(OnTitleChanged)));

        /// <summary>
        /// Title text, which the setter also copies into label1.
        /// </summary>
        public string TapTitle
        {
            get { return (string)GetValue(TapTitleProperty); }
            set
            {
                SetValue(TapTitleProperty, value);
                label1.Content = value;
            }
        }

        /// <summary>
        /// Sends dependency property changes, such as from markup, through the CLR setter so label1
        /// follows them.
        /// </summary>
        private static void OnTitleChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {
            (d as TapSetting).TapTitle = (string)e.NewValue;
        }
        //
        //-----------------------------------------------------------


        public ComboItem customItem = new ComboItem();
        /// <summary>
        /// Entry in effect: the selected combo entry in preset mode, or customItem in custom mode.
        /// The pan control's getTapInfo tests its key for VK_Default.
        /// </summary>
        public ComboItem selectedItem { get; private set; }
        /// <summary>
        /// Cleared by every selection change and custom field edit in this class; nothing here sets
        /// it to true.
        /// </summary>
        public bool toggleLock { get; set; }

        /// <summary>
        /// Order matters here. The preset entries must be in comboBox1 before index 0 is selected,
        /// and customItem.key (VK_None from the default constructor) picks the starting entry of
        /// comboBox2.
        /// </summary>
        public TapSetting()
        {
            InitializeComponent();
            foreach (ComboItem ci in (MainWindow.bWin8 ? ComboItem.presetItems8 : ComboItem.presetItems))
            {
                comboBox1.Items.Add(ci);
            }
            comboBox2.ItemsSource = KeyInfo.keyInfoList;
            customItem.menu = Properties.Resources.strMenuCustom;
            comboBox1.SelectedIndex = 0;
            comboBox2.SelectedIndex = (customItem != null ? KeyInfo.getIndex(customItem.key) : 0);
            // The per-instance suffix gives each control its own radio group, so checking a button
            // in one TapSetting leaves the buttons of another unchanged.
            radioButton1.GroupName += identityIndex.ToString();
            radioButton2.GroupName += identityIndex.ToString();
            identityIndex++; // 라디오버튼 그룹네임 생성을 위한 식별 인덱스를 증가. TapSetting 객체의 인스턴스를 생성할 때 마다 이 값만큼 증가
            radioButton1.IsChecked = true;
            // Starts in preset mode, with the combo box shown and the custom panel hidden.
            comboBox1.Visibility = (radioButton1.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed);
            stackPanel2.Visibility = (radioButton1.IsChecked.Value ? Visibility.Collapsed : Visibility.Visible);
            this.toggleLock = false;
            selectedItem = getSelectedItem();
        }

        /// <summary>
        /// Copies the values into customItem instead of keeping newItem, then returns to preset
        /// mode. The handler is called directly because Checked is not raised when radioButton1 was
        /// already checked; it selects the matching preset or lists customItem as the custom entry.
        /// </summary>
        public void setSelectedItem(ComboItem newItem)
        {
            customItem.copyFrom(newItem);
            radioButton1.IsChecked = true;
            radioButton1_Checked(null, null);
        }

        /// <summary>
        /// Decides from radioButton1 each time rather than from the cached selectedItem; saveToXml
        /// uses this result.
        /// </summary>
        public ComboItem getSelectedItem()
        {
            if (radioButton1.IsChecked.Value)
            {
                return (ComboItem)comboBox1.SelectedItem;
            }
            else
            {
                return customItem;
            }
        }

        /// <summary>
        /// An entry with the same key and flags, name ignored, is selected and the method returns
        /// without changing mode. Otherwise the values become the custom entry and custom mode is
        /// turned on.
        /// </summary>
        public void loadFromXml(XmlElement element)
        {
            int i = 0;
            ComboItem item = new ComboItem();
            // keycode is hex, matching what saveToXml writes, and a missing attribute gives key 0.
            item.key  = (vk)XmlParser.getAttributeHexInt (element, "keycode", 0);
            item.bCtrl = XmlParser.getAttributeBool (element, "ctrl");
            item.bAlt = XmlParser.getAttributeBool (element, "alt");
            item.bShift = XmlParser.getAttributeBool(element, "shift");
            item.bWindows = XmlParser.getAttributeBool (element, "windows");
            item.bLock= XmlParser.getAttributeBool(element, "lock");
            foreach (ComboItem ci in comboBox1.Items)
            {
                if (item.Equals(ci))
                {
                    comboBox1.SelectedIndex = i;
                    return;
                }
                i++;
            }
            customItem.copyFrom(item);
            // Skips the add when customItem is already the trailing entry, so it is never listed
            // twice.
            if (!comboBox1.Items.Contains(customItem)) comboBox1.Items.Add(customItem);
            comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
            // Raises radioButton2_Checked, which copies the selected entry (customItem itself) and
            // fills the key box and check boxes from it. Checked is not raised when radioButton2 is
            // already checked, so the handler is called directly as well.
            radioButton2.IsChecked = true;
            radioButton2_Checked(null, null);
        }

        /// <summary>
        /// Writes the entry in effect for the current mode. keycode is lowercase hex without a
        /// prefix, and each flag is True or False. For example, key 27 with Ctrl only gives keycode
        /// 1b, ctrl True, and alt, shift, windows and lock False.
        /// </summary>
        public void saveToXml(XmlElement element)
        {
            ComboItem item = getSelectedItem ();
            element.SetAttribute("keycode", ((int)item.key ).ToString ("x"));
            element.SetAttribute("ctrl", item.bCtrl.ToString ());
            element.SetAttribute("alt", item.bAlt.ToString ());
            element.SetAttribute("shift", item.bShift.ToString ());
            element.SetAttribute("windows", item.bWindows.ToString ());
            element.SetAttribute("lock", item.bLock.ToString ());
        }

        /// <summary>
        /// The custom panel's description always comes from customItem, whatever the combo box
        /// holds.
        /// </summary>
        private void updateDescription()
        {
            label2.Content = customItem.getDescription ();
        }

        /// <summary>
        /// Returns to preset mode by finding an entry equal to customItem. A matching preset is
        /// selected and any trailing custom entry is removed; if only the trailing entry matches it
        /// stays selected; if nothing matches, the trailing entry is replaced by customItem and
        /// selected. With 8 presets and 9 items, a customItem equal to preset 2 selects index 2 and
        /// removes item 8.
        /// </summary>
        private void radioButton1_Checked(object sender, RoutedEventArgs e)
        {
            // Does nothing while comboBox1 is null, as before the named controls are connected.
            if (comboBox1 != null)
            {
                int i = 0;
                bool bSelected = false;
                foreach (ComboItem ci in comboBox1.Items)
                {
                    if (customItem.Equals(ci))
                    {
                        comboBox1.SelectedIndex = i;
                        bSelected = true;
                        break;
                    }
                    i++;
                }
                // Preset count, from the same MainWindow.bWin8 choice the constructor used to fill
                // the list; entries at or past it are the custom entry.
                int nPreset = (MainWindow.bWin8 ? ComboItem.presetItems8.Length : ComboItem.presetItems.Length);
                if (bSelected)
                {
                    if (comboBox1.SelectedIndex < nPreset && comboBox1.Items.Count > nPreset)
                    {
                        comboBox1.Items.RemoveAt(comboBox1.Items.Count - 1);
                    }
                }
                else
                {
                    if (comboBox1.Items.Count > nPreset)
                    {
                        comboBox1.Items.RemoveAt(comboBox1.Items.Count - 1);
                    }
                    comboBox1.Items.Add(customItem);
                    comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
                }
                selectedItem = (ComboItem)comboBox1.SelectedItem;
                if (stackPanel2 != null)
                {
                    comboBox1.Visibility = Visibility.Visible;
                    stackPanel2.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Enters custom mode by copying the selected combo entry into customItem and mirroring its
        /// key and flags in comboBox2 and the check boxes, so editing starts from what was chosen.
        /// It needs a selected index of 0 or more. From here on selectedItem is customItem, so the
        /// edit handlers below change it directly.
        /// </summary>
        private void radioButton2_Checked(object sender, RoutedEventArgs e)
        {
            customItem.copyFrom((ComboItem)comboBox1.Items[comboBox1.SelectedIndex]);
            comboBox2.SelectedIndex = KeyInfo.getIndex(customItem.key);
            checkBox1.IsChecked = customItem.bCtrl;
            checkBox2.IsChecked = customItem.bAlt;
            checkBox3.IsChecked = customItem.bShift;
            checkBox4.IsChecked = customItem.bWindows;
            checkBox5.IsChecked = customItem.bLock;
            updateDescription ();
            if(comboBox1!=null && stackPanel2!=null)
            {
                comboBox1.Visibility = Visibility.Collapsed;
                stackPanel2.Visibility = Visibility.Visible;
            }
            selectedItem = customItem;
        }

        /// <summary>
        /// A negative index means nothing is selected. It is replaced by 0, which runs this handler
        /// again, and the rest then runs with entry 0.
        /// </summary>
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBox1.SelectedIndex < 0)
            {
                comboBox1.SelectedIndex = 0;
            }
            selectedItem = (ComboItem)comboBox1.Items[comboBox1.SelectedIndex];
            label2.Content = selectedItem.getDescription();
            this.toggleLock = false;
        }

        /// <summary>
        /// Each custom field handler writes one value into customItem, clears toggleLock and
        /// refreshes label2. selectedItem needs no update because in custom mode it already is
        /// customItem.
        /// </summary>
        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            customItem.key = ((KeyInfo)comboBox2.SelectedItem).keyCode;
            this.toggleLock = false;
            updateDescription();
        }

        private void checkBox1_Click(object sender, RoutedEventArgs e)
        {
            customItem.bCtrl = checkBox1.IsChecked.Value;
            this.toggleLock = false;
            updateDescription();
        }

        private void checkBox2_Click(object sender, RoutedEventArgs e)
        {
            customItem.bAlt = checkBox2.IsChecked.Value;
            this.toggleLock = false;
            updateDescription();
        }

        private void checkBox3_Click(object sender, RoutedEventArgs e)
        {
            customItem.bShift = checkBox3.IsChecked.Value;
            this.toggleLock = false;
            updateDescription();
        }

        private void checkBox4_Click(object sender, RoutedEventArgs e)
        {
            customItem.bWindows = checkBox4.IsChecked.Value;
            this.toggleLock = false;
            updateDescription();
        }

        /// <summary>
        /// bLock only shows as the [L] prefix when at least one modifier is also set.
        /// </summary>
        private void checkBox5_Click(object sender, RoutedEventArgs e)
        {
            customItem.bLock  = checkBox5.IsChecked.Value;
            this.toggleLock = false;
            updateDescription();
        }
    }

    /// <summary>
    /// One key action: a display name, a key and five flags. Equality ignores the name, so a custom
    /// combination equal to a preset is recognised as that preset.
    /// </summary>
    public class ComboItem
    {
        /// <summary>
        /// Preset list used when MainWindow.bWin8 is false. TapSetting relies on its length to tell
        /// presets from the trailing custom entry.
        /// </summary>
        public static readonly ComboItem[] presetItems = new ComboItem[]
        {
            new ComboItem(Resources.strMenuNone, vk.VK_None, false,false,false,false,false),
            new ComboItem(Resources.strMenuLbtn, vk.VK_LBUTTON, false,false,false,false,false),
            new ComboItem(Resources.strMenuRbtn, vk.VK_RBUTTON, false,false,false,false,false),
            new ComboItem(Resources.strMenuMbtn, vk.VK_MBUTTON, false,false,false,false,false),
            new ComboItem(Resources.strMenuBbak, vk.VK_BROWSER_BACK, false,false,false,false,false),
            new ComboItem(Resources.strMenuBfwd, vk.VK_BROWSER_FORWARD, false,false,false,false,false),
            new ComboItem(Resources.strMenuStrt, vk.VK_None,            false,false,false,true, false),
            new ComboItem(Resources.strMenuFlip3d, vk.VK_TAB,        true, false,false,true, false),
        };
        /// <summary>
        /// Preset list used when MainWindow.bWin8 is true. Its first eight entries have the same
        /// keys and flags as presetItems, the eighth under a different name, followed by four more
        /// for 12 in all.
        /// </summary>
        public static readonly ComboItem[] presetItems8 = new ComboItem[]
        {
            new ComboItem(Resources.strMenuNone, vk.VK_None, false,false,false,false,false),
            new ComboItem(Resources.strMenuLbtn, vk.VK_LBUTTON, false,false,false,false,false),
            new ComboItem(Resources.strMenuRbtn, vk.VK_RBUTTON, false,false,false,false,false),
            new ComboItem(Resources.strMenuMbtn, vk.VK_MBUTTON, false,false,false,false,false),
            new ComboItem(Resources.strMenuBbak, vk.VK_BROWSER_BACK, false,false,false,false,false),
            new ComboItem(Resources.strMenuBfwd, vk.VK_BROWSER_FORWARD, false,false,false,false,false),
            new ComboItem(Resources.strMenuStrt, vk.VK_None,            false,false,false,true, false),
            new ComboItem(Resources.strMenuAplr, vk.VK_TAB,        true, false,false,true, false),
            new ComboItem(Resources.strMenuChrm, vk.VK_C,            false,false,false,true, false),
            new ComboItem(Resources.strMenuIChrm, vk.VK_I,            false,false,false,true, false),
            new ComboItem(Resources.strMenuLsnap, vk.VK_OEM_PERIOD,   false,false,true, true, false),
            new ComboItem(Resources.strMenuRsnap, vk.VK_OEM_PERIOD,  false,false,false,true, false),
        };

        /// <summary>
        /// A single entry holding VK_Default, which getDescription shows as the standard text and
        /// the pan control treats as deferring to the standard setting.
        /// </summary>
        public static readonly ComboItem[] presetAplItems = new ComboItem[] 
        { 
            new ComboItem (Resources.strMenuStandard, vk.VK_Default, false,false,false,false,false), 
        };

        /// <summary>
        /// Shown in the combo box through ToString; copyFrom and Equals leave it out.
        /// </summary>
        public string menu;
        public vk key;
        public bool bCtrl;
        public bool bAlt;
        public bool bShift;
        public bool bWindows;
        public bool bLock;

        public ComboItem()
        {
            menu = null;
            key = vk.VK_None;
            bCtrl = bAlt = bShift = bWindows = bLock = false;
        }

        public ComboItem(string menu, vk key, bool bCtrl,bool bAlt, bool bShift, bool bWindows, bool bLock)
        {
            this.menu = menu;
            this.key = key;
            this.bCtrl = bCtrl;
            this.bAlt = bAlt;
            this.bShift = bShift;
            this.bWindows = bWindows;
            this.bLock = bLock;
        }

        /// <summary>
        /// Modifiers appear in the order Ctrl, Alt, Shift, Windows. For example, bLock, bCtrl and a
        /// key named X give "[L]Ctrl+X". A key code of 0 with no modifier gives the none text even
        /// when bLock is set.
        /// </summary>
        public string getDescription()
        {
            if (key == vk.VK_Default)
            {
                return Resources.strMenuStandard;
            }
            if ((int)key == 0 && !bCtrl && !bAlt && !bShift && !bWindows)
            {
                return  Resources.strMenuNone ;
            }
            string strKey = (bLock && (bCtrl || bAlt || bShift || bWindows) ? "[L]" : "");
            strKey += (bCtrl ? "Ctrl+" : "");
            strKey += (bAlt ? "Alt+" : "");
            strKey += (bShift ? "Shift+" : "");
            strKey += (bWindows ? "Windows+" : "");
            if ((int)key != 0)
            {
                String strkeyname = KeyInfo.getStringFromKeyCode(key);
                if (strkeyname.Length > 0)
                {
                    strKey += KeyInfo.getStringFromKeyCode(key);
                    return strKey.Substring(0, strKey.Length);
                }
            }
            // Drops the trailing "+" of the last modifier when there is no key name. For example,
            // Ctrl and Windows with key 0 give "Ctrl+Windows", and an unnamed key alone gives "".
            return strKey.TrimEnd('+');
        }

        /// <summary>
        /// Copies key and flags only, so the target keeps its own menu text. A null source resets
        /// to VK_None with all flags cleared.
        /// </summary>
        public void copyFrom(ComboItem ci)
        {
            if (ci == null)
            {
                key = vk.VK_None;
                bCtrl = bAlt = bShift = bWindows = bLock = false;
            }
            else
            {
                key = ci.key;
                bCtrl = ci.bCtrl;
                bAlt = ci.bAlt;
                bShift = ci.bShift;
                bWindows = ci.bWindows;
                bLock = ci.bLock;
            }
        }

        /// <summary>
        /// Matches only objects whose exact type is ComboItem, comparing the key and all five
        /// flags.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType().Equals(typeof(ComboItem)) == false)
            {
                return false;
            }
            ComboItem other = (ComboItem)obj;
            return
                (key == other.key)
                && (bCtrl == other.bCtrl)
                && (bAlt == other.bAlt)
                && (bShift == other.bShift)
                && (bWindows == other.bWindows)
                && (bLock == other.bLock)
                ;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The combo box shows this text; for customItem it is the custom menu string set in
        /// TapSetting's constructor.
        /// </summary>
        public override string ToString()
        {
            return menu;
        }
    };

}
