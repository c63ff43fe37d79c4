using System.Windows.Controls;

namespace NorriTro
{
    /// <summary>
    /// MoveSetting with "Standard" first: type is comboBox1's index less one, and -1 keeps the
    /// standard setting.
    /// </summary>
    public partial class AplMoveSetting : UserControl, MoveInfo
    {
        public int type { get; private set; }
        public int key { get; private set; }

        public AplMoveSetting()
        {
            InitializeComponent();
            // Reads the initial selection here so type is set even before the first
            // SelectionChanged; index 0, Standard, gives -1.
            type = comboBox1.SelectedIndex - 1;
        }

        public void setValue(int type, int key)
        {
            // Undoes the offset of one: type -1 selects index 0, Standard, and type 2 selects
            // index 3.
            comboBox1.SelectedIndex = type + 1;
            comboBox2.SelectedIndex = key;
        }

        private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            type = comboBox1.SelectedIndex - 1;
        }

        private void comboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            key = comboBox2.SelectedIndex;
        }
    }
}
