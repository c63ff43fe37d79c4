/*
 * A WPF user control that edits one gesture's settings in five modes, picked by the index of
 * comboBox1, and shows the sub-editors each mode needs. That index doubles as the public type and
 * as the "type" attribute in XML. loadFromXml restores the index, then a "pan" child into
 * moveSetting1 and "swipe" children, routed by their direction attribute, into the four swipe
 * editors. saveToXml writes back only the children the current mode uses. getMoveInfo and
 * getTapInfo expose the same sub-editors through the MoveInfo and TapInfo interfaces, and
 * comboBox1_SelectionChanged keeps type and visibility in step with the selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace NorriTro
{
    /// <summary>
    /// Pan设置页面交互逻辑
    /// </summary>
    public partial class PanSetting : UserControl, PanInfo
    {
        /// <summary>
        /// 这个pan的模式,若为0则为Tap模式,若为1则为Pan模式
        /// </summary>
        public int type { get; private set; }

        /// <summary>
        /// The modes as comboBox1 indices: 0 Tap, 1 Pan, 2 Pan with left/right swipes, 3 Pan with
        /// up/down swipes, 4 all four swipes.
        /// </summary>
        public static class PanType
        {
            /// <summary>
            /// These values are compared against comboBox1.SelectedIndex in saveToXml and the
            /// selection handler; index 0 has no constant, so the handler uses a literal 0 and
            /// saveToXml writes no children for it.
            /// </summary>
            public const int PAN = 1;
            public const int SWIPE_KEY = 2;
            public const int SWIPE_WHEEL = 3;
            public const int EDGE_SCROLL = 4;
        }

        /// <summary>
        /// pan的名字
        /// </summary>
        public string PanTitle
        {
            get
            {
                return (string)GetValue(PanTitleProperty);
            }
            set
            {
                // Storing through SetValue fires OnTitleChanged, which calls this setter again;
                // the second SetValue stores an equal value, so no further change is raised and
                // the loop stops.
                SetValue(PanTitleProperty, value);
                label1.Content = value;
            }
        }

        // Using a DependencyProperty as the backing store for PanTitle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PanTitleProperty =
            DependencyProperty.Register("PanTitle", typeof(string), typeof(PanSetting),
            new FrameworkPropertyMetadata(null,
                FrameworkPropertyMetadataOptions.AffectsRender,
                new PropertyChangedCallback(OnTitleChanged)));

        /// <summary>
        /// Routes values set straight on the dependency property (binding, styles, animation)
        /// through the CLR setter so label1 shows them too.
        /// </summary>
        private static void OnTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PanSetting panSetting = (PanSetting)d;
            panSetting.PanTitle = (string)e.NewValue;
        }

        public PanSetting()
        {
            // Building the tree can raise SelectionChanged before every named element exists,
            // which is why the handler first checks swipeSetting2_4 for null.
            InitializeComponent();
        }

        /// <summary>
        /// 设置模式
        /// </summary>
        /// <param name="newType"></param>
        public void setType(int newType)
        {
            // Assigning SelectedIndex raises SelectionChanged only when the index really changes;
            // then the handler sets type again and refreshes which sub-editors are visible.
            type = newType;
            this.comboBox1.SelectedIndex = type;
        }


        /// <summary>
        /// 加载配置
        /// </summary>
        public void loadFromXml(XmlElement element)
        {
            // Any exception ends loading where it happened: steps already applied stay applied,
            // and the exception is only written to the console, not rethrown.
            try
            {
                // 0 is passed as the fallback for this call, and assigning the index on the next
                // line runs the selection handler, so the right sub-editors appear.
                type = XmlParser.getAttributeInt(element, "type", 0);
                this.comboBox1.SelectedIndex = type;
                XmlNode node = element.SelectSingleNode("pan");
                // Only the first "pan" child is read, and the type check skips a matching node
                // that is not an element.
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    XmlElement e = (XmlElement)node;
                    // The pan child's own "type" and "key" attributes feed moveSetting1's two
                    // combo boxes, the same pair saveToXml reads back.
                    this.moveSetting1.comboBox1.SelectedIndex = XmlParser.getAttributeInt(e, "type", 0);
                    this.moveSetting1.comboBox2.SelectedIndex = XmlParser.getAttributeInt(e, "key", 0);
                }

                TapSetting tapSetting;
                // Every "swipe" child is visited, so two children with the same direction both
                // load into one editor, in document order.
                foreach (XmlNode node1 in element.SelectNodes("swipe"))
                {
                    if (node1.GetType().Equals(typeof(XmlElement)))
                    {
                        XmlElement childElement = (XmlElement)node1;
                        switch (childElement.GetAttribute("direction"))
                        {
                            case "up":
                                tapSetting = swipeSetting2_1;
                                break;
                            case "down":
                                tapSetting = swipeSetting2_2;
                                break;
                            case "left":
                                tapSetting = swipeSetting2_3;
                                break;
                            case "right":
                                tapSetting = swipeSetting2_4;
                                break;
                            // A missing or unknown direction falls back to the up editor,
                            // swipeSetting2_1.
                            default:
                                tapSetting = swipeSetting2_1;
                                break;
                        }
                        tapSetting.loadFromXml(childElement);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Write(e);
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void saveToXml(XmlDocument doc, XmlElement element)
        {
            // The attribute comes from the combo box's current index, not from the type field, so
            // it matches the branch chosen below.
            element.SetAttribute("type", this.comboBox1.SelectedIndex.ToString());
            XmlElement xmlElement;
            // Index 0, or any index without a case, leaves element with just the "type" attribute
            // and no children.
            switch (this.comboBox1.SelectedIndex)
            {
                case PanType.PAN: //Pan
                    xmlElement = doc.CreateElement("pan");
                    xmlElement.SetAttribute("type", this.moveSetting1.comboBox1.SelectedIndex.ToString());
                    xmlElement.SetAttribute("key", this.moveSetting1.comboBox2.SelectedIndex.ToString());
                    element.AppendChild(xmlElement);
                    break;
                // E.g. index 2 writes a "pan" child, then "swipe" left from swipeSetting2_3 and
                // "swipe" right from swipeSetting2_4, the same editors loadFromXml picks for those
                // directions.
                case PanType.SWIPE_KEY: //Pan || xx
                    xmlElement = doc.CreateElement("pan");
                    xmlElement.SetAttribute("type", this.moveSetting1.comboBox1.SelectedIndex.ToString());
                    xmlElement.SetAttribute("key", this.moveSetting1.comboBox2.SelectedIndex.ToString());
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "left");
                    this.swipeSetting2_3.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "right");
                    this.swipeSetting2_4.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    break;
                // Index 3 writes the pan child plus up and down swipes from swipeSetting2_1 and
                // swipeSetting2_2.
                case PanType.SWIPE_WHEEL: //Pan || yy
                    xmlElement = doc.CreateElement("pan");
                    xmlElement.SetAttribute("type", this.moveSetting1.comboBox1.SelectedIndex.ToString());
                    xmlElement.SetAttribute("key", this.moveSetting1.comboBox2.SelectedIndex.ToString());
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "up");
                    this.swipeSetting2_1.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "down");
                    this.swipeSetting2_2.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    break;
                // Index 4 writes all four swipes and no pan child, in line with the selection
                // handler hiding moveSetting1 in this mode.
                case PanType.EDGE_SCROLL: //xx || yy
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "up");
                    this.swipeSetting2_1.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "down");
                    this.swipeSetting2_2.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "left");
                    this.swipeSetting2_3.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    xmlElement = doc.CreateElement("swipe");
                    xmlElement.SetAttribute("direction", "right");
                    this.swipeSetting2_4.saveToXml(xmlElement);
                    element.AppendChild(xmlElement);
                    break;
            }
        }

        /// <summary>
        /// Returns the embedded move editor itself, so callers read its live settings.
        /// </summary>
        public MoveInfo getMoveInfo()
        {
            return this.moveSetting1;
        }

        /// <summary>
        /// Maps 1 to the up editor, 2 to down and 4 to left; every other value, such as 3, 8 or 0,
        /// gets the right editor, swipeSetting2_4.
        /// </summary>
        public TapInfo getTapInfo(int direction)
        {
            switch (direction)
            {
                case 4:
                    return swipeSetting2_3;
                case 2:
                    return swipeSetting2_2;
                case 1:
                    return swipeSetting2_1;
                default:
                    return swipeSetting2_4;
            }
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (swipeSetting2_4 == null) //初始化未完成
                return;
            // type is set before the switch, so even an index with no case (such as -1 when
            // nothing is selected) is copied into type.
            this.type = this.comboBox1.SelectedIndex;
            // stackPanel1 is shown only in modes 2 to 4, the modes that save swipe children; each
            // case shows the same swipe editors that saveToXml writes for that index.
            switch (this.comboBox1.SelectedIndex)
            {
                case 0:
                    this.moveSetting1.Visibility = System.Windows.Visibility.Hidden;
                    this.stackPanel1.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_1.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_2.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_3.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_4.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case PanType.PAN:
                    this.moveSetting1.Visibility = System.Windows.Visibility.Visible;
                    this.stackPanel1.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_1.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_2.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_3.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_4.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case PanType.SWIPE_KEY:
                    this.moveSetting1.Visibility = System.Windows.Visibility.Visible;
                    this.stackPanel1.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_1.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_2.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_3.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_4.Visibility = System.Windows.Visibility.Visible;
                    break;
                case PanType.SWIPE_WHEEL:
                    this.moveSetting1.Visibility = System.Windows.Visibility.Visible;
                    this.stackPanel1.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_1.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_2.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_3.Visibility = System.Windows.Visibility.Hidden;
                    this.swipeSetting2_4.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case PanType.EDGE_SCROLL:
                    this.moveSetting1.Visibility = System.Windows.Visibility.Hidden;
                    this.stackPanel1.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_1.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_2.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_3.Visibility = System.Windows.Visibility.Visible;
                    this.swipeSetting2_4.Visibility = System.Windows.Visibility.Visible;
                    break;
                // An index with no case leaves the last visibility state as it was.
                default:
                    break;
            }
        }
    }
}
