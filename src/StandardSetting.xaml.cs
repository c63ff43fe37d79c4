/*
 * Holds the tap, pan/swipe, pinch and rotation settings shown on a settings control and moves them
 * between the child controls, a set of level properties and an XML element. XmlParser supplies
 * attribute readers that fall back to a default on any failure. loadFromXml first calls
 * setToDefault and then overwrites only the sections found in the element, handing each finger
 * element to its child control; saveToXml writes the same section and element names back. The
 * slider and check-box handlers keep the properties in step with the controls. The getTapInfo,
 * getPanInfo, getPinchInfo and getRotationInfo methods hand the child controls out through their
 * info interfaces.
 */
using System;
using System.Xml;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;

namespace NorriTro
{
    /// <summary>
    /// Each reader catches every exception, so a missing attribute, a malformed value or even a
    /// null element yields the fallback instead of throwing.
    /// </summary>
    public class XmlParser
    {
        public static int getAttributeInt(XmlElement element, string attribute, int defaultValue) {
            try{
                // GetAttribute returns an empty string for a missing attribute and Convert.ToInt32
                // throws on it, so missing and malformed values both end in defaultValue; for
                // example "12" gives 12, while "" or "8.5" gives defaultValue.
                return Convert.ToInt32(element.GetAttribute(attribute));
            }
            catch{
                return defaultValue;
            }
        }
        public static int getAttributeHexInt(XmlElement element, string attribute, int defaultValue)
        {
            try {
                // Parses in base 16, so "1F" gives 31 and "ff" gives 255; text with a non-hex
                // character gives defaultValue.
                return Convert.ToInt32(element.GetAttribute(attribute),16);
            }
            catch {
                return defaultValue;
            }
        }
        public static bool getAttributeBool(XmlElement element, string attribute)
        {
            bool bRet = false;
            try
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case, the form
                // bool.ToString produces in saveToXml; any other text, including a missing
                // attribute, leaves false.
                bRet = Convert.ToBoolean(element.GetAttribute(attribute));
            }
            catch{
            }
            return bRet;
        }
    };

    /// <summary>
    /// StandardSetting.xaml の相互作用ロジック
    /// </summary>
    public partial class StandardSetting : UserControl, SettingValue
    {
        /// <summary>
        /// Holds the most recently constructed instance; each new StandardSetting overwrites it in
        /// its constructor.
        /// </summary>
        public static StandardSetting currentSetting = null;

        /// <summary>
        /// Public to read but private to write: these change only through setToDefault, loadFromXml
        /// and the slider and check-box handlers below.
        /// </summary>
        public double cursorSpeed1 { get; private set; }
        public double cursorSpeed2 { get; private set; }
        public double tapRange { get; private set; }
        public double swipeRange { get; private set; }
        public double panRange { get; private set; }
        public double pinchRange { get; private set; }
        public double rotationRange { get; private set; }
        public bool bPanReverse { get; private set; }
        public bool bPinchReverse { get; private set; }
        public bool bRotateReverse { get; private set; }

        public StandardSetting()
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so by the time currentSetting is set the child
            // controls already exist.
            currentSetting = this;

            Console.Write(tapSetting1.GetType().ToString() + "\n");
        }
        public void setToDefault(){
            // The properties are set before the controls. The check boxes report back only through
            // Click, which setting IsChecked from code does not raise, so the reverse flags have
            // to be assigned directly.
            cursorSpeed1 = 8;
            cursorSpeed2 = 8;
            tapRange = 8;
            swipeRange = 8;
            panRange = 8;
            pinchRange = 8;
            rotationRange = 8;
            bPanReverse = false;
            bPinchReverse = false;
            bRotateReverse = false;

            // Setting a slider's Value raises its ValueChanged handler, which copies the slider's
            // value back; if a slider coerces 8 into its own range, the property ends up holding
            // the coerced value.
            slider1_1.Value = cursorSpeed1;
            slider1_2.Value = cursorSpeed2;
            slider2_1.Value = tapRange;
            slider2_2.Value = swipeRange;
            slider3_1.Value = panRange;
            slider3_2.Value = pinchRange;
            slider3_3.Value = rotationRange;
            checkBox3_1.IsChecked = bPanReverse;
            checkBox3_2.IsChecked = bPinchReverse;
            checkBox3_3.IsChecked = bRotateReverse;

            // Each tap row gets a fixed combo-box selection index and its first radio button
            // checked.
            tapSetting1.comboBox1.SelectedIndex = 1;
            tapSetting1.radioButton1.IsChecked = true;
            tapSetting2.comboBox1.SelectedIndex = 2;
            tapSetting2.radioButton1.IsChecked = true;
            tapSetting3.comboBox1.SelectedIndex = 0;
            tapSetting3.radioButton1.IsChecked = true;
            tapSetting4.comboBox1.SelectedIndex = 6;
            tapSetting4.radioButton1.IsChecked = true;

            // Each pan row gets its type first, then its move input and the four swipe selections.
            // panSetting1 and panSetting3 differ only in the second setInitialData argument, 0
            // versus 1.
            panSetting1.setType(PanSetting.PanType.PAN);
            panSetting1.moveSetting1.setInitialData((int)MoveSetting.InputType.POINTER, 0);
            panSetting1.swipeSetting2_1.comboBox1.SelectedIndex = 0;
            panSetting1.swipeSetting2_1.radioButton1.IsChecked = true;
            panSetting1.swipeSetting2_2.comboBox1.SelectedIndex = 0;
            panSetting1.swipeSetting2_2.radioButton1.IsChecked = true;
            panSetting1.swipeSetting2_3.comboBox1.SelectedIndex = 0;
            panSetting1.swipeSetting2_3.radioButton1.IsChecked = true;
            panSetting1.swipeSetting2_4.comboBox1.SelectedIndex = 0;
            panSetting1.swipeSetting2_4.radioButton1.IsChecked = true;

            panSetting2.setType(PanSetting.PanType.SWIPE_KEY);
            panSetting2.moveSetting1.setInitialData((int)MoveSetting.InputType.WHEEL, 0);
            panSetting2.swipeSetting2_1.comboBox1.SelectedIndex = 0;
            panSetting2.swipeSetting2_1.radioButton1.IsChecked = true;
            panSetting2.swipeSetting2_2.comboBox1.SelectedIndex = 0;
            panSetting2.swipeSetting2_2.radioButton1.IsChecked = true;
            panSetting2.swipeSetting2_3.comboBox1.SelectedIndex = 5;
            panSetting2.swipeSetting2_3.radioButton1.IsChecked = true;
            panSetting2.swipeSetting2_4.comboBox1.SelectedIndex = 4;
            panSetting2.swipeSetting2_4.radioButton1.IsChecked = true;

            panSetting3.setType(PanSetting.PanType.PAN);
            panSetting3.moveSetting1.setInitialData((int)MoveSetting.InputType.POINTER, 1);
            panSetting3.swipeSetting2_1.comboBox1.SelectedIndex = 0;
            panSetting3.swipeSetting2_1.radioButton1.IsChecked = true;
            panSetting3.swipeSetting2_2.comboBox1.SelectedIndex = 0;
            panSetting3.swipeSetting2_2.radioButton1.IsChecked = true;
            panSetting3.swipeSetting2_3.comboBox1.SelectedIndex = 0;
            panSetting3.swipeSetting2_3.radioButton1.IsChecked = true;
            panSetting3.swipeSetting2_4.comboBox1.SelectedIndex = 0;
            panSetting3.swipeSetting2_4.radioButton1.IsChecked = true;

            // The fourth pan row depends on MainWindow.bWin8. When it is set, the row becomes
            // EDGE_SCROLL with swipe indices 9 and 7 on its third and fourth entries; otherwise it
            // becomes SWIPE_WHEEL with every swipe index at 0.
            if (MainWindow.bWin8)
            {
                panSetting4.setType(PanSetting.PanType.EDGE_SCROLL);
                panSetting4.moveSetting1.setInitialData((int)MoveSetting.InputType.NONE, 0);
                panSetting4.swipeSetting2_1.comboBox1.SelectedIndex = 0;
                panSetting4.swipeSetting2_1.radioButton1.IsChecked = true;
                panSetting4.swipeSetting2_2.comboBox1.SelectedIndex = 0;
                panSetting4.swipeSetting2_2.radioButton1.IsChecked = true;
                panSetting4.swipeSetting2_3.comboBox1.SelectedIndex = 9;
                panSetting4.swipeSetting2_3.radioButton1.IsChecked = true;
                panSetting4.swipeSetting2_4.comboBox1.SelectedIndex = 7;
                panSetting4.swipeSetting2_4.radioButton1.IsChecked = true;
            }
            else
            {
                panSetting4.setType(PanSetting.PanType.SWIPE_WHEEL);
                panSetting4.moveSetting1.setInitialData((int)MoveSetting.InputType.NONE, 0);
                panSetting4.swipeSetting2_1.comboBox1.SelectedIndex = 0;
                panSetting4.swipeSetting2_1.radioButton1.IsChecked = true;
                panSetting4.swipeSetting2_2.comboBox1.SelectedIndex = 0;
                panSetting4.swipeSetting2_2.radioButton1.IsChecked = true;
                panSetting4.swipeSetting2_3.comboBox1.SelectedIndex = 0;
                panSetting4.swipeSetting2_3.radioButton1.IsChecked = true;
                panSetting4.swipeSetting2_4.comboBox1.SelectedIndex = 0;
                panSetting4.swipeSetting2_4.radioButton1.IsChecked = true;
            }

            // Pinch starts as ARROW_KEY with 7 as its second value, and rotation as NONE with 0;
            // loadFromXml replaces these only when the matching element exists.
            pinchSetting.setInitialData( (int)MoveSetting.InputType.ARROW_KEY, 7);
            rotationSetting.setInitialData( (int)MoveSetting.InputType.NONE, 0);
        }
        
        public void loadFromXml(XmlElement element)
        {
            // Resetting first means any section or attribute absent from the XML keeps its default
            // rather than a value from an earlier load or a user edit.
            setToDefault();
            try {
                XmlNode node = element.SelectSingleNode("level");
                // Only a node whose runtime type is exactly XmlElement is used; a missing level
                // element is skipped, and the properties and controls keep the defaults.
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    XmlElement item = (XmlElement)node;
                    // The sliders move in whole steps, so the stored levels are read as integers.
                    cursorSpeed1 = XmlParser.getAttributeInt(item, "speed", 8);
                    // Each level falls back to 8, the same value setToDefault uses, so a level
                    // element lacking an attribute gives that level its default.
                    cursorSpeed2 = XmlParser.getAttributeInt(item, "acceleration", 8);
                    tapRange = XmlParser.getAttributeInt(item, "tap", 8);
                    swipeRange = XmlParser.getAttributeInt(item, "swipe", 8);
                    panRange = XmlParser.getAttributeInt(item, "pan", 8);
                    pinchRange = XmlParser.getAttributeInt(item, "pinch", 8);
                    rotationRange = XmlParser.getAttributeInt(item, "rotation", 8);
                    bPanReverse = XmlParser.getAttributeBool(item, "panreverse");
                    bPinchReverse = XmlParser.getAttributeBool(item, "pinchreverse");
                    bRotateReverse = XmlParser.getAttributeBool(item, "rotationreverse");

                    // Pushing the loaded values into the sliders and check boxes keeps the
                    // controls showing what the properties hold.
                    slider1_1.Value = cursorSpeed1;
                    slider1_2.Value = cursorSpeed2;
                    slider2_1.Value = tapRange;
                    slider2_2.Value = swipeRange;
                    slider3_1.Value = panRange;
                    slider3_2.Value = pinchRange;
                    slider3_3.Value = rotationRange;
                    checkBox3_1.IsChecked = bPanReverse;
                    checkBox3_2.IsChecked = bPinchReverse;
                    checkBox3_3.IsChecked = bRotateReverse;
                }
                node = element.SelectSingleNode("tap");
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    XmlElement parent = (XmlElement)node;
                    // finger1 to finger4 are matched by name onto tapSetting1 to tapSetting4, so
                    // each is optional and their order in the file does not matter; a missing
                    // finger keeps its default.
                    node = parent.SelectSingleNode("finger1");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        tapSetting1.loadFromXml((XmlElement)node);
                    }
                    node = parent.SelectSingleNode("finger2");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        tapSetting2.loadFromXml((XmlElement)node);
                    }
                    node = parent.SelectSingleNode("finger3");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        tapSetting3.loadFromXml((XmlElement)node);
                    }
                    node = parent.SelectSingleNode("finger4");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        tapSetting4.loadFromXml((XmlElement)node);
                    }
                }
                node = element.SelectSingleNode("panswipe");
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    XmlElement parent = (XmlElement)node;
                    // The same name-based mapping puts finger1 to finger4 onto panSetting1 to
                    // panSetting4.
                    node = parent.SelectSingleNode("finger1");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        panSetting1.loadFromXml((XmlElement)node);
                    }
                    node = parent.SelectSingleNode("finger2");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        panSetting2.loadFromXml((XmlElement)node);
                    }
                    node = parent.SelectSingleNode("finger3");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        panSetting3.loadFromXml((XmlElement)node);
                    }
                    node = parent.SelectSingleNode("finger4");
                    if (node != null && node.GetType().Equals(typeof(XmlElement))){
                        panSetting4.loadFromXml((XmlElement)node);
                    }
                }
                node = element.SelectSingleNode("pinch");
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    XmlElement item = (XmlElement)node;
                    // Type and key fall back to 0 here, not to the ARROW_KEY and 7 that
                    // setToDefault gives pinch, so a pinch element without those attributes loads
                    // as type 0 and key 0.
                    pinchSetting.setInitialData(XmlParser.getAttributeInt(item, "type", 0), XmlParser.getAttributeInt(item, "key", 0));
                }
                node = element.SelectSingleNode("rotation");
                if (node != null && node.GetType().Equals(typeof(XmlElement)))
                {
                    XmlElement item = (XmlElement)node;
                     // A rotation element without attributes likewise loads type 0 and key 0; only
                     // an absent rotation element keeps the setToDefault values.
                     rotationSetting.setInitialData(XmlParser.getAttributeInt(item, "type", 0), XmlParser.getAttributeInt(item, "key", 0));
               }
            }
            catch(Exception ex) {
                // An exception from any step reaches the caller after setToDefault has run and
                // possibly after some sections have loaded, so the control can hold a mix of
                // defaults and loaded values.
                throw ex;
            }
        }
        public void saveToXml(XmlDocument doc, XmlElement element)
        {
            // Element and attribute names must match those loadFromXml selects, or the saved
            // values come back as defaults on the next load.
            XmlElement item = doc.CreateElement("level");
            // The sliders move in whole steps, so each level is written as a whole number.
            item.SetAttribute("speed", cursorSpeed1.ToString());
            item.SetAttribute("acceleration", cursorSpeed2.ToString());
            item.SetAttribute("tap", tapRange.ToString());
            item.SetAttribute("swipe", swipeRange.ToString());
            item.SetAttribute("pan", panRange.ToString());
            item.SetAttribute("pinch", pinchRange.ToString());
            item.SetAttribute("rotation", rotationRange.ToString());
            // bool.ToString writes "True" or "False", which getAttributeBool reads back.
            item.SetAttribute("panreverse", bPanReverse.ToString());
            item.SetAttribute("pinchreverse", bPinchReverse.ToString());
            item.SetAttribute("rotationreverse", bRotateReverse.ToString());
            element.AppendChild(item);

            // The tap fingers are written as finger1 to finger4 under one tap element, and each
            // child control fills in its own element.
            XmlElement parent = doc.CreateElement("tap");
            XmlElement child = doc.CreateElement("finger1");
            tapSetting1.saveToXml(child);
            parent.AppendChild(child);

            child = doc.CreateElement("finger2");
            tapSetting2.saveToXml(child);
            parent.AppendChild(child);

            child = doc.CreateElement("finger3");
            tapSetting3.saveToXml(child);
            parent.AppendChild(child);

            child = doc.CreateElement("finger4");
            tapSetting4.saveToXml(child);
            parent.AppendChild(child);

            element.AppendChild(parent);

            parent = doc.CreateElement("panswipe");
            child = doc.CreateElement("finger1");
            panSetting1.saveToXml(doc, child);
            parent.AppendChild(child);
            // Appending the same panswipe node again moves it to the end instead of duplicating
            // it, so element ends up with a single panswipe holding all four fingers.
            element.AppendChild(parent);

            child = doc.CreateElement("finger2");
            panSetting2.saveToXml(doc, child);
            parent.AppendChild(child);
            element.AppendChild(parent);

            child = doc.CreateElement("finger3");
            panSetting3.saveToXml(doc, child);
            parent.AppendChild(child);
            element.AppendChild(parent);

            child = doc.CreateElement("finger4");
            panSetting4.saveToXml(doc, child);
            parent.AppendChild(child);
            element.AppendChild(parent);

            parent = doc.CreateElement("pinch");
            // Pinch and rotation store type and key as attributes directly on their own elements,
            // the shape that loadFromXml reads with getAttributeInt.
            parent.SetAttribute("type", pinchSetting.type.ToString());
            parent.SetAttribute("key", pinchSetting.key.ToString());
            element.AppendChild(parent);

            parent = doc.CreateElement("rotation");
            parent.SetAttribute("type", rotationSetting.type.ToString());
            parent.SetAttribute("key", rotationSetting.key.ToString());
            element.AppendChild(parent);
        }

        /// <summary>
        /// Maps num 1 to 4 onto panSetting1 to panSetting4; any other value, such as 0 or 5,
        /// returns null, so callers must check the result.
        /// </summary>
        public PanInfo getPanInfo(int num){
            PanInfo info = null;
            switch (num){
                  case 4:
                    info = panSetting4;
                    break;
                case 3:
                    info = panSetting3;
                    break;
                case 2:
                    info = panSetting2;
                    break;
                case 1:
                    info = panSetting1;
                    break;
                default:
                    break;
            }
            return info;
        }
        /// <summary>
        /// Maps num 1 to 4 onto tapSetting1 to tapSetting4; getTapInfo(2) gives tapSetting2, and
        /// any number outside 1 to 4 gives null.
        /// </summary>
        public TapInfo getTapInfo(int num){
          TapInfo info = null;
            switch (num){
                  case 4:
                    info = tapSetting4;
                    break;
                case 3:
                    info = tapSetting3;
                    break;
                case 2:
                    info = tapSetting2;
                    break;
                case 1:
                    info = tapSetting1;
                    break;
                default:
                    break;
            }
            return info;
        }
        /// <summary>
        /// Returns the pinch control itself through its MoveInfo view, so later edits on the
        /// control show through the returned reference.
        /// </summary>
        public MoveInfo getPinchInfo() {
            return pinchSetting;
        }
        /// <summary>
        /// Returns the rotation control itself in the same way.
        /// </summary>
        public MoveInfo getRotationInfo() {
            return rotationSetting;
        }
        //--------------------------------------------------------

        private void slider1_1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Each slider handler copies the slider's current value into its property. The
            // properties therefore follow user drags as well as the Value assignments made in
            // setToDefault and loadFromXml.
            cursorSpeed1 = slider1_1.Value;
        }

        private void slider1_2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            cursorSpeed2 = slider1_2.Value;
        }

        private void slider2_1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            tapRange = slider2_1.Value;
        }

        private void slider2_2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            swipeRange = slider2_2.Value;
        }

        private void slider3_1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            panRange = slider3_1.Value;

        }

        private void slider3_2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            pinchRange = slider3_2.Value;
        }

        private void slider3_3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            rotationRange = slider3_3.Value;
        }

        private void checkBox3_1_Click(object sender, RoutedEventArgs e)
        {
            // The check boxes are read on Click, which fires for user clicks; IsChecked.Value
            // expects the box to hold true or false, since a null IsChecked would make it throw.
            bPanReverse = checkBox3_1.IsChecked.Value;
        }

        private void checkBox3_2_Click(object sender, RoutedEventArgs e)
        {
            bPinchReverse = checkBox3_2.IsChecked.Value;
        }

        private void checkBox3_3_Click(object sender, RoutedEventArgs e)
        {
            bRotateReverse = checkBox3_3.IsChecked.Value;
        }
   }
}
