/*
 * Lets the user choose the key combination for one tap setting. The choice is either a preset from
 * comboBox1 under radioButton1, or a custom key from comboBox2 plus the flags in checkBox1 to
 * checkBox5 under radioButton2. comboBox1 holds the application presets, then the platform presets
 * picked by MainWindow.bWin8, then possibly a trailing entry that is the shared customItem. The
 * custom controls edit customItem in place. selectedItem and getSelectedItem report the current
 * choice, and loadFromXml and saveToXml use the same six attributes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace NorriTro
{
    /// <summary>
    /// apltapsetting.xaml の相互作用ロジック
    /// </summary>
    public partial class AplTapSetting : UserControl,TapInfo
    {
        /// <summary>
        /// It is shared by all instances and incremented once per constructor call, which gives
        /// each control a distinct radio button group name.
        /// </summary>
        private static int identityIndex = 0;
        //--------------------------------------------------------------------------------
        // プロパティ(TapIndex)の登録
        //--------------------------------------------------------------------------------
        public static readonly DependencyProperty TapIndexProperty =
            DependencyProperty.Register(
                "TapIndex",                             //プロパティ名 
                typeof(string),                         //プロパティ型
                typeof(AplTapSetting),                           //このプロパティを所有する型 
                new FrameworkPropertyMetadata(          //プロパティのメタデータ 
                    null,                            //デフォルト値
                    FrameworkPropertyMetadataOptions.AffectsRender,  //結合オプション
                    new PropertyChangedCallback(OnIndexChanged) //変更通知時のコールバック
                    ));

        //--------------------------------------------------------------------------------
        // プロパティ(TapIndex)
        //--------------------------------------------------------------------------------
        public string TapIndex
        {
            get { return (string)GetValue(TapIndexProperty); }
            set
            {
                SetValue(TapIndexProperty, value);
                // Convert.ToInt32 turns a null index into 0 and throws FormatException on text
                // that is not a number.
                standardInfo = StandardSetting.currentSetting.getTapInfo(Convert.ToInt32(value));
            }
        }

        //--------------------------------------------------------------------------------
        // インデックスの値が変更された場合に呼ばれるメソッド
        //--------------------------------------------------------------------------------
        private static void OnIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AplTapSetting c = (AplTapSetting)d;
            // XAML and bindings set the value through SetValue and skip the CLR setter, so this
            // routes it through the setter to refresh standardInfo. The setter's SetValue then
            // stores an equal value, which raises no further change callback, so the loop stops.
            c.TapIndex = (string)e.NewValue;
        }

        //--------------------------------------------------------------------------------
        // プロパティ(AplTapTitle)の登録
        //--------------------------------------------------------------------------------
        public static readonly DependencyProperty AplTapTitleProperty =
            DependencyProperty.Register(
                "AplTapTitle",                             //プロパティ名 
                typeof(string),                         //プロパティ型
                typeof(AplTapSetting),                           //このプロパティを所有する型 
                new FrameworkPropertyMetadata(          //プロパティのメタデータ 
                    null,                            //デフォルト値
                    FrameworkPropertyMetadataOptions.AffectsRender,  //結合オプション
                    new PropertyChangedCallback(OnTitleChanged) //変更通知時のコールバック
                    ));

        //--------------------------------------------------------------------------------
        // プロパティ(AplTapTitle)
        //--------------------------------------------------------------------------------
        public string AplTapTitle
        {
            get { return (string)GetValue(AplTapTitleProperty); }
            set
            {
                SetValue(AplTapTitleProperty, value);
                label1.Content = value;
            }
        }

        //--------------------------------------------------------------------------------
        // タイトルの値が変更された場合に呼ばれるメソッド
        //--------------------------------------------------------------------------------
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AplTapSetting c = (AplTapSetting)d;
            // Routes the value through the setter the same way as OnIndexChanged, so label1 shows
            // the title however the property was set.
            c.AplTapTitle = (string)e.NewValue;
        }

        public ComboItem selectedItem { get; private set; }
        /// <summary>
        /// It is created once per control and never replaced. loadFromXml and radioButton2_Checked
        /// overwrite its fields with copyFrom, and the same object can sit as the last entry of
        /// comboBox1.
        /// </summary>
        public ComboItem customItem;
        public TapInfo standardInfo;
        public bool toggleLock { get; set; }

        public AplTapSetting()
        {
            customItem = new ComboItem();
            customItem.menu = Properties.Resources.strMenuCustom;

            InitializeComponent();

            foreach (ComboItem item in ComboItem.presetAplItems)
            {
                comboBox1.Items.Add(item);
            }

            // radioButton1_Checked computes the custom entry's position from these same two
            // tables, so both places must pick the same one.
            ComboItem[] presetItems = (MainWindow.bWin8 ? ComboItem.presetItems8 : ComboItem.presetItems);
            foreach (ComboItem item in presetItems)
            {
                comboBox1.Items.Add(item);
            }

            comboBox2.ItemsSource = KeyInfo.keyInfoList;

            comboBox1.SelectedIndex = 0;
            // getIndex returns -1 for a key missing from the table, which leaves comboBox2 with no
            // selection.
            comboBox2.SelectedIndex = (customItem != null ? KeyInfo.getIndex(customItem.key) : 0);

            // Without the suffix, the radio buttons of every instance in a window would form one
            // group, and checking a button in one control would clear the others.
            radioButton1.GroupName += identityIndex.ToString();
            radioButton2.GroupName += identityIndex.ToString();
            identityIndex++;

            // Raises radioButton1_Checked, which may append customItem to comboBox1 and sets
            // selectedItem. It selects the preset that matches customItem ("None"), so a new
            // setting then goes back to the first entry, Standard.
            radioButton1.IsChecked = true;
            comboBox1.SelectedIndex = 0;
            comboBox1.Visibility = radioButton1.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
            stackPanel2.Visibility = radioButton1.IsChecked.Value ? Visibility.Collapsed : Visibility.Visible;

            toggleLock = false;
            // Recomputed from the radio state, so selectedItem matches what saveToXml would write.
            selectedItem = getSelectedItem();
        }

        public void loadFromXml(XmlElement element)
        {
            int index = 0;
            ComboItem item1 = new ComboItem();

            try
            {
                // keycode is read as hexadecimal, the form saveToXml writes, with VK_Default
                // passed as the default.
                item1.key = (vk)XmlParser.getAttributeHexInt(element, "keycode", (int)vk.VK_Default);
                // GetAttribute returns an empty string for a missing attribute, and
                // Convert.ToBoolean throws FormatException on that. Each flag therefore has to be
                // present as True or False, otherwise the exception reaches the caller.
                item1.bCtrl = Convert.ToBoolean(element.GetAttribute("ctrl"));
                item1.bAlt = Convert.ToBoolean(element.GetAttribute("alt"));
                item1.bShift = Convert.ToBoolean(element.GetAttribute("shift"));
                item1.bWindows = Convert.ToBoolean(element.GetAttribute("windows"));
                item1.bLock = Convert.ToBoolean(element.GetAttribute("lock"));
            }
            catch (Exception ex)
            {
                throw ex;
            }

            //プリセットと一致するかどうか確認
            foreach (ComboItem item2 in comboBox1.Items)
            {
                // The entries are compared in order, including any custom entry already appended,
                // and the first match wins. On a match only the selection changes, and the radio
                // buttons keep their state.
                if (item1.Equals(item2))
                {
                    comboBox1.SelectedIndex = index;
                    return;
                }
                index++;
            }

            //カスタム設定を追加
            customItem.copyFrom(item1);
            if (!comboBox1.Items.Contains(customItem)) comboBox1.Items.Add(customItem);
            // The custom entry is selected before radioButton2 is checked, so radioButton2_Checked
            // copies from customItem itself. Checked is not raised when radioButton2 is already
            // checked, so the handler is called directly as well.
            comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
            radioButton2.IsChecked = true;
            radioButton2_Checked(null, null);
        }

        public void saveToXml(XmlElement element)
        {
            ComboItem item = getSelectedItem();
            // Writes lowercase hex with no prefix, e.g. a key of 0x41 becomes "41". Booleans are
            // written as True or False, which loadFromXml parses back.
            element.SetAttribute("keycode", ((int)item.key).ToString("x"));
            element.SetAttribute("ctrl", item.bCtrl.ToString());
            element.SetAttribute("alt", item.bAlt.ToString());
            element.SetAttribute("shift", item.bShift.ToString());
            element.SetAttribute("windows", item.bWindows.ToString());
            element.SetAttribute("lock", item.bLock.ToString());
        }

        private void radioButton1_Checked(object sender, RoutedEventArgs e)
        {
            int index = 0;
            bool bMatch = false;

            // comboBox1 is null if this fires before InitializeComponent has assigned the field,
            // so the method does nothing then.
            if (comboBox1 == null) return;

            //カスタム設定とプリセットが一致したら
            foreach (ComboItem item in comboBox1.Items)
            {
                // Presets come before the custom entry, so a customItem equal to a preset selects
                // that preset. A customItem already in the list that equals no preset matches
                // itself in the last position.
                if (customItem.Equals(item))
                {
                    comboBox1.SelectedIndex = index;
                    bMatch = true;
                    break;
                }
                index++;
            }

            // This is where the custom entry sits when present. For example, 3 application presets
            // plus 10 platform presets give 13, so a Count of 14 means a custom entry is there.
            int customItemIndex = ComboItem.presetAplItems.Length + (MainWindow.bWin8 ? ComboItem.presetItems8.Length : ComboItem.presetItems.Length);

            if (bMatch)
            {
                // If a preset won and a trailing entry exists, that entry is dropped. If the
                // custom entry matched itself, SelectedIndex equals customItemIndex and the entry
                // stays.
                if ((comboBox1.SelectedIndex < customItemIndex) && (comboBox1.Items.Count > customItemIndex))
                {
                    //カスタム設定を削除
                    comboBox1.Items.RemoveAt(comboBox1.Items.Count - 1);
                }
            }
            else
            {
                // Reached only when customItem is not in the list. Removing any other trailing
                // entry first leaves at most one entry after the presets.
                if (comboBox1.Items.Count > customItemIndex)
                {
                    //カスタム設定をコンボボックスから削除する
                    comboBox1.Items.RemoveAt(comboBox1.Items.Count - 1);
                }
                //カスタム設定をコンボボックスに追加する
                comboBox1.Items.Add(customItem);
                comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
            }

            selectedItem = (ComboItem)comboBox1.SelectedItem;

            if (stackPanel2 == null) return;
            comboBox1.Visibility = Visibility.Visible;
            stackPanel2.Visibility = Visibility.Collapsed;

        }

        private void radioButton2_Checked(object sender, RoutedEventArgs e)
        {
            //プリセットの設定を読み込む
            customItem.copyFrom((ComboItem)comboBox1.Items[comboBox1.SelectedIndex]);
            // Copying the selected entry into customItem first makes custom editing start from the
            // chosen preset. Setting this index raises comboBox2_SelectionChanged, which writes
            // the same key back.
            comboBox2.SelectedIndex = KeyInfo.getIndex(customItem.key);
            checkBox1.IsChecked = customItem.bCtrl;
            checkBox2.IsChecked = customItem.bAlt;
            checkBox3.IsChecked = customItem.bShift;
            checkBox4.IsChecked = customItem.bWindows;
            checkBox5.IsChecked = customItem.bLock;
            updateDescription();
            // selectedItem now refers to customItem itself, so later key and checkbox edits show
            // through it without reassignment.
            selectedItem = customItem;

            if (comboBox1 == null) return;
            if (stackPanel2 == null) return;
            comboBox1.Visibility = Visibility.Collapsed;
            stackPanel2.Visibility = Visibility.Visible;
        }

        private void updateDescription()
        {
            label2.Content = customItem.getDescription();
        }

        //--------------------------------------------------------------------------------
        //イベント:選択項目が変更された時のイベントハンドラ 
        //--------------------------------------------------------------------------------
        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A negative index, e.g. after the selected entry was removed, is forced to 0, and
            // that assignment raises this handler again.
            if(comboBox1.SelectedIndex < 0)
            {
                comboBox1.SelectedIndex = 0;
            }

            //先頭の項目以外ならラジオボタンを有効化する
            radioButton1.IsEnabled = (comboBox1.SelectedIndex != 0);
            radioButton2.IsEnabled = (comboBox1.SelectedIndex != 0);

            // Reads the combo box entry whatever the radio state is, and the description label
            // follows it.
            selectedItem = (ComboItem)comboBox1.Items[comboBox1.SelectedIndex];
            label2.Content = selectedItem.getDescription();
            toggleLock = false;
        }



        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // radioButton2 is disabled while the first entry is selected, so key changes made then
            // do not reach customItem.
            if(radioButton2.IsEnabled)
            {
                customItem.key = ((KeyInfo)comboBox2.SelectedItem).keyCode;
                toggleLock = false;
                updateDescription();
            }
        }

        private void checkBox1_Click(object sender, RoutedEventArgs e)
        {
            // Each checkbox handler writes one flag of customItem, clears toggleLock and refreshes
            // the description. IsChecked.Value requires a two-state checkbox.
            customItem.bCtrl = checkBox1.IsChecked.Value;
            toggleLock = false;
            updateDescription();
        }

        private void checkBox2_Click(object sender, RoutedEventArgs e)
        {
            customItem.bAlt = checkBox2.IsChecked.Value;
            toggleLock = false;
            updateDescription();
        }

        private void checkBox3_Click(object sender, RoutedEventArgs e)
        {
            customItem.bShift = checkBox3.IsChecked.Value;
            toggleLock = false;
            updateDescription();
        }

        private void checkBox4_Click(object sender, RoutedEventArgs e)
        {
            customItem.bWindows = checkBox4.IsChecked.Value;
            toggleLock = false;
            updateDescription();
        }

        private void checkBox5_Click(object sender, RoutedEventArgs e)
        {
            customItem.bLock = checkBox5.IsChecked.Value;
            toggleLock = false;
            updateDescription();
        }

        private ComboItem getSelectedItem()
        {
            // In preset mode this returns comboBox1's current entry, and in custom mode it returns
            // the shared customItem.
            return radioButton1.IsChecked.Value ? (ComboItem)comboBox1.SelectedItem : customItem;
        }
    }
}
