using System.Windows.Controls;

namespace NorriTro
{
    /// <summary>
    /// How a pan, a pinch or a rotation moves the PC: type is comboBox1's index (an InputType),
    /// key is comboBox2's index into holdKeys, the key held while moving.
    /// </summary>
    public partial class MoveSetting : UserControl, MoveInfo
    {
        public enum InputType { NONE, POINTER, WHEEL, SCROLL, ARROW_KEY, TOUCH }

        /// <summary>
        /// The held keys in comboBox2's order.
        /// </summary>
        public static readonly vk[] holdKeys =
        {
            vk.VK_None, vk.VK_LBUTTON, vk.VK_RBUTTON, vk.VK_MBUTTON,
            vk.VK_LCONTROL, vk.VK_LMENU, vk.VK_LSHIFT, vk.VK_LWIN
        };

        // Plain properties, since gesture processing reads them on the network thread.
        public int type { get; private set; }
        public int key { get; private set; }

        public MoveSetting()
        {
            InitializeComponent();
        }

        public void setInitialData(int type, int key)
        {
            comboBox1.SelectedIndex = type;
            comboBox2.SelectedIndex = key;
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            type = comboBox1.SelectedIndex;
        }

        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            key = comboBox2.SelectedIndex;
        }
    }
}
