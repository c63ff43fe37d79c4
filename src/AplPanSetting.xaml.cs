/*
 * Edits the app-specific override for one pan gesture. A combo box picks a mode, a move editor and
 * four direction tap editors hold the values, and the mode decides both which editors are shown
 * and what saveToXml writes. The stored type is always the combo index minus one, so type -1 is
 * index 0. Setting PanIndex loads the matching standard PanInfo and seeds every editor from it.
 * getMoveInfo and getTapInfo fall back to that same standard object when the override holds no
 * value of its own, and loadFromXml restores what saveToXml wrote.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Security.Permissions;
using System.Xml;

namespace NorriTro
{
    /// <summary>
    /// AplPanSetting.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AplPanSetting : UserControl, PanInfo
    {
        /// <summary>
        /// Standard settings for the same pan index, set only by the PanIndex setter. getMoveInfo
        /// and getTapInfo return values from it when this control's own value says "use standard",
        /// so PanIndex must be set before those calls.
        /// </summary>
        public PanInfo standardInfo;
        /// <summary>
        /// Combo index minus one: index 0 gives -1 and index 3 (pan + left/right) gives 2. It is
        /// written as the type attribute and read back with -1 as the default.
        /// </summary>
        public int type { get; private set; }


        public AplPanSetting()
        {
            InitializeComponent();
            // Takes type from the index in place once the controls exist, using the same minus-one
            // mapping as comboBox1_SelectionChanged.
            type = comboBox1.SelectedIndex - 1;
        }

        //-----------------------------------------------------------
        // Pan Index
        //-----------------------------------------------------------
        public static readonly DependencyProperty PanIndexProperty =
          DependencyProperty.Register("PanIndex",
                                       typeof(string),
                                       typeof(AplPanSetting),
                                       new FrameworkPropertyMetadata(null,
                                                                     FrameworkPropertyMetadataOptions.AffectsRender,
                                                                     new PropertyChangedCallback(OnIndexChanged)));

        /// <summary>
        /// Pan number as a string. The setter converts it with Convert.ToInt32, so a non-numeric
        /// value throws there and null gives index 0.
        /// </summary>
        public string PanIndex
        {
            get { return (string)GetValue(PanIndexProperty); }
            set
            {
                SetValue(PanIndexProperty, value);
                // Looks up the standard PanInfo for this index, and the lines below seed the move
                // editor and the four tap editors from it. Direction codes are bit values, 1 up, 2
                // down, 4 left and 8 right, the same ones getTapInfo uses.
                standardInfo = StandardSetting.currentSetting.getPanInfo(Convert.ToInt32(value));
                aplMoveSetting1.setInitialData(standardInfo.getMoveInfo().type, standardInfo.getMoveInfo().key);
                aplSwipeSetting2_1.setSelectedItem(standardInfo.getTapInfo(1).selectedItem);
                aplSwipeSetting2_2.setSelectedItem(standardInfo.getTapInfo(2).selectedItem);
                aplSwipeSetting2_3.setSelectedItem(standardInfo.getTapInfo(4).selectedItem);
                aplSwipeSetting2_4.setSelectedItem(standardInfo.getTapInfo(8).selectedItem);
            }
        }

        /// <summary>
        /// Routes values set through the dependency property, such as from markup or a binding,
        /// into the CLR setter so the seeding runs. The setter's own SetValue stores the same value
        /// again, which raises no further change callback.
        /// </summary>
        private static void OnIndexChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {

            (d as AplPanSetting).PanIndex = (string)e.NewValue;
        }

        //-----------------------------------------------------------
        // Pan Title
        //-----------------------------------------------------------
        public static readonly DependencyProperty AplPanTitleProperty =
          DependencyProperty.Register("AplPanTitle",
                                       typeof(string),
                                       typeof(AplPanSetting),
                                       new FrameworkPropertyMetadata(null,
                                                                     FrameworkPropertyMetadataOptions.AffectsRender,
                                                                     new PropertyChangedCallback(OnTitleChanged)));

        public string AplPanTitle
        {
            get { return (string)GetValue(AplPanTitleProperty); }
            set
            {
                SetValue(AplPanTitleProperty, value);
                label1.Content = value;
            }
        }

        /// <summary>
        /// Sends dependency property changes through the CLR setter so label1 follows them.
        /// </summary>
        private static void OnTitleChanged(DependencyObject d,
                                           DependencyPropertyChangedEventArgs e)
        {
            (d as AplPanSetting).AplPanTitle = (string)e.NewValue;
        }
        //
        //-----------------------------------------------------------


        public void loadFromXml(XmlElement element)
        {
            // Any exception while reading is written to the console and the rest of the element is
            // skipped. The editors keep whatever the earlier steps already set.
            try
            {
                // A missing type attribute reads as -1 and selects combo index 0. When the index
                // changes, the selection handler runs and updates type and editor visibility.
                this.type = XmlParser.getAttributeInt(element, "type", -1);
                comboBox1.SelectedIndex = this.type + 1;
                XmlNode node;
                XmlElement nodeElement;
                // Only a child element named pan is read, and its type and key default to 0 when
                // absent.
                node = element.SelectSingleNode("pan");
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    nodeElement = (XmlElement)node;
                    aplMoveSetting1.setInitialData(XmlParser.getAttributeInt(nodeElement, "type", 0),
                                                   XmlParser.getAttributeInt(nodeElement, "key", 0));
                }
                // Each swipe child is loaded into the editor for its direction attribute. An
                // unknown or missing direction goes to the up editor, and a later element for the
                // same direction overwrites an earlier one.
                foreach (XmlNode subnode in element.SelectNodes("swipe"))
                {
                    if (subnode.GetType().Equals(typeof(XmlElement)))
                    {
                        nodeElement = (XmlElement)subnode;
                        TapSetting swipe2;
                        switch (nodeElement.GetAttribute("direction"))
                        {
                            case "up": swipe2 = aplSwipeSetting2_1; break;
                            case "down": swipe2 = aplSwipeSetting2_2; break;
                            case "left": swipe2 = aplSwipeSetting2_3; break;
                            case "right": swipe2 = aplSwipeSetting2_4; break;
                            default: swipe2 = aplSwipeSetting2_1; break;
                        }
                        swipe2.loadFromXml(nodeElement);
                    }
                }
            }
            catch (Exception e) { Console.Write(e); }
        }

        /// <summary>
        /// Always writes the type attribute, then adds child elements only for the editors the
        /// current mode shows. Swipe children carry a direction attribute that loadFromXml maps
        /// back to the same editor.
        /// </summary>
        public void saveToXml(XmlDocument doc, XmlElement element)
        {
            element.SetAttribute("type", type.ToString());
            XmlElement nodeElement;
            switch (comboBox1.SelectedIndex)
            {
                case 2: // pan
                    // pan
                    nodeElement = doc.CreateElement("pan");
                    nodeElement.SetAttribute("type", aplMoveSetting1.type.ToString ());
                    nodeElement.SetAttribute("key", aplMoveSetting1.key.ToString());
                    element.AppendChild(nodeElement);
                    break;
                case 3: // pan + left/right
                    // pan
                    nodeElement = doc.CreateElement("pan");
                    nodeElement.SetAttribute("type", aplMoveSetting1.type.ToString());
                    nodeElement.SetAttribute("key", aplMoveSetting1.key.ToString());
                    element.AppendChild(nodeElement);
                    // left
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "left");
                    aplSwipeSetting2_3.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    // right
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "right");
                    aplSwipeSetting2_4.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    break;
                case 4: // pan + up/down
                    // pan
                    nodeElement = doc.CreateElement("pan");
                    nodeElement.SetAttribute("type", aplMoveSetting1.type.ToString());
                    nodeElement.SetAttribute("key", aplMoveSetting1.key.ToString());
                    element.AppendChild(nodeElement);
                    // up
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "up");
                    aplSwipeSetting2_1.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    // down
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "down");
                    aplSwipeSetting2_2.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    break;
                // Indexes 0 and 1, and any index without a case, write nothing beyond the type
                // attribute. The default label standing before case 5 does not change which case
                // matches.
                default:
                    // nothing saved
                    break;
                case 5: // swipe
                    // up
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "up");
                    aplSwipeSetting2_1.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    // down
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "down");
                    aplSwipeSetting2_2.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    // left
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "left");
                    aplSwipeSetting2_3.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    // right
                    nodeElement = doc.CreateElement("swipe");
                    nodeElement.SetAttribute("direction", "right");
                    aplSwipeSetting2_4.saveToXml(nodeElement);
                    element.AppendChild(nodeElement);
                    break;
            }
        }



        /// <summary>
        /// A negative move type in the editor means it has no value of its own, so the standard
        /// pan's move info is returned instead.
        /// </summary>
        public MoveInfo getMoveInfo()
        {
            if (aplMoveSetting1.type < 0)
            {
                return standardInfo.getMoveInfo();
            }
            return aplMoveSetting1;
        }
        /// <summary>
        /// Maps a direction bit to its editor: 1 up, 2 down, 4 left, and 8 or any other value
        /// right. For example, direction 2 whose selected key is VK_Default returns
        /// standardInfo.getTapInfo(2).
        /// </summary>
        public TapInfo getTapInfo(int direction)
        {
            TapInfo info;
            switch (direction)
            {
                case 4: info = aplSwipeSetting2_3; break;
                case 2: info = aplSwipeSetting2_2; break;
                case 1: info = aplSwipeSetting2_1; break;
                default:info = aplSwipeSetting2_4; break;
            }
            if (info.selectedItem.key == vk.VK_Default)
            {
                return standardInfo.getTapInfo(direction);
            }
            return info;
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns while aplSwipeSetting2_4 is still null, as when the selection changes before
            // InitializeComponent has connected that field. The code below would otherwise
            // dereference it.
            if (aplSwipeSetting2_4 == null)
            {
                return;
            }
            type = comboBox1.SelectedIndex - 1;
            switch (comboBox1.SelectedIndex)
            {
                case 0:
                // Neither index shows an editor, matching saveToXml, which writes only the type
                // for them.
                case 1: // standard, disabled
                    aplMoveSetting1.Visibility = Visibility.Collapsed;
                    stackPanel1.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_1.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_2.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_3.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_4.Visibility = Visibility.Collapsed;
                    break;
                case 2: // pan
                    aplMoveSetting1.Visibility = Visibility.Visible;
                    stackPanel1.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_1.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_2.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_3.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_4.Visibility = Visibility.Collapsed;
                    break;
                case 3: // pan + left/right
                    aplMoveSetting1.Visibility = Visibility.Visible;
                    // stackPanel1 is visible exactly in the modes that show at least one swipe
                    // editor.
                    stackPanel1.Visibility = Visibility.Visible;
                    aplSwipeSetting2_1.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_2.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_3.Visibility = Visibility.Visible;
                    aplSwipeSetting2_4.Visibility = Visibility.Visible;
                    break;
                case 4: // pan + up/down
                    aplMoveSetting1.Visibility = Visibility.Visible;
                    stackPanel1.Visibility = Visibility.Visible;
                    aplSwipeSetting2_1.Visibility = Visibility.Visible;
                    aplSwipeSetting2_2.Visibility = Visibility.Visible;
                    aplSwipeSetting2_3.Visibility = Visibility.Collapsed;
                    aplSwipeSetting2_4.Visibility = Visibility.Collapsed;
                    break;
                // All four swipes without the move editor; saveToXml writes no pan element in this
                // mode.
                case 5:
                    aplMoveSetting1.Visibility = Visibility.Collapsed;
                    stackPanel1.Visibility = Visibility.Visible;
                    aplSwipeSetting2_1.Visibility = Visibility.Visible;
                    aplSwipeSetting2_2.Visibility = Visibility.Visible;
                    aplSwipeSetting2_3.Visibility = Visibility.Visible;
                    aplSwipeSetting2_4.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
