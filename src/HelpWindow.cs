/*
 * Shows help pages in an embedded browser, loading them from a "helphtml" folder beside the
 * running assembly, and clears the static MainWindow.helpWindow reference when closing.
 */
namespace NorriTro {
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Reflection;

    /// <summary>
    /// HelpWindow
    /// </summary>
    public partial class HelpWindow : System.Windows.Window {

        /// <summary>
        /// HelpWindow Constructor
        /// </summary>
        public HelpWindow() {
            this.InitializeComponent();
        }

        public void openHelpTop() {
            this.openHelp(Properties.Resources.htmlHelpTop);
        }
        public void openHelp(string helpPath) {

            // Relative resolution replaces the base URI's last segment (the assembly file name),
            // so "helphtml/" plus helpPath points into a folder next to the assembly.
            Uri baseUri = new Uri(Assembly.GetExecutingAssembly().Location);
            webBrowser1.Source = new Uri(baseUri, "helphtml/" + helpPath);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            MainWindow.helpWindow = null;
        }
    }
}
