/*
 * Runs the receiver's main window and tray icon, and bridges the user interface with the
 * NorriTroComm network layer through the NorriTroCommInterface callbacks. At startup, settings are
 * read from an XML file into the controls, then the network is opened if auto-scan is on.
 * Callbacks that may arrive on other threads are routed through checkAccess, so UI updates are
 * queued to the window's Dispatcher. Closing the window only hides it until the tray Exit item
 * sets bExitFlag; the real close shuts the network and writes the controls back to the same XML
 * file. Background threads delay a status reset or abandon a connection attempt that gets no
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;

using NMouseController;
using NMultiTouchController;
using NKeystrokeSimulator;

namespace NorriTro {
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window, NorriTroCommInterface {

		/// <summary>
		/// These delegate types wrap methods for Dispatcher.BeginInvoke, so a call made off the UI
		/// thread is queued to run on it.
		/// </summary>
		private delegate void messageUpdateDelegate(string message, string traymessage);
		private delegate void LockCurrentUndoUnitDelegate();
		private delegate bool undoDelegate();
		private delegate void clearUndoDelegate(TextBox tb);
		private delegate void changeNotifyIconDelegate(Icon icon);
		private delegate void labelUpdateDelegate();

		private NorriTroComm comm;
		/// <summary>
		/// True when a keyword is in effect: setDefaultValue sets it, and openPort recomputes it
		/// from the keyword box. Devices with zero key length are hidden only while it holds.
		/// </summary>
		private bool keyword;
		private String settingFile;
		private String deviceName;
		/// <summary>
		/// Set only by the tray Exit item; Window_Closing cancels every close while it is false.
		/// </summary>
		private bool bExitFlag;
		private deviceList target;
		public static HelpWindow helpWindow = null;
		/// <summary>
		/// Static references let other classes reach the application list and this window without
		/// holding an instance.
		/// </summary>
		public static ListBox aplList;
		public static bool bWin8, b64Bit, bModern;
		public static MainWindow window;
		private System.Windows.Forms.NotifyIcon notifyIcon;

		/// <summary>
		/// Sets the static OS flags and the static window reference before InitializeComponent,
		/// then loads settings before NorriTroComm exists, so the saved port and options are in place
		/// when auto-scan opens the network.
		/// </summary>
		public MainWindow() {
			Version osVersion = Environment.OSVersion.Version;
			// True only for reported version 6.x with x of 2 or more: 6.2 and 6.3 give true, 6.1
			// gives false, and 10.0 gives false because Major is not 6.
			bWin8 = ((osVersion.Major == 6) && (osVersion.Minor >= 2));
			// Pointer size is 8 bytes in a 64-bit process, so this reflects the process bitness,
			// which the status line reports as the OS bitness.
			b64Bit = IntPtr.Size == 8;
			window = this;
			InitializeComponent();

			notifyIcon = new System.Windows.Forms.NotifyIcon();
			notifyIcon.Icon = global::NorriTro.Properties.Resources.TrayIcon1;
			updateTrayIconMsg(global::NorriTro.Properties.Resources.strTrayMsg1);

			notifyIcon.Visible = true;
			notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_Open);
			System.Windows.Forms.ContextMenuStrip contextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
			contextMenuStrip.Items.Add(global::NorriTro.Properties.Resources.menuOpen, null, this.notifyIcon_Open);
			contextMenuStrip.Items.Add(global::NorriTro.Properties.Resources.menuExit, null, this.notifyIcon_Exit);
			notifyIcon.ContextMenuStrip = contextMenuStrip;

			// With a process named "App", the path becomes the local application data folder plus
			// "AppSetting.xml".
			settingFile = String.Format("{0}\\{1}Setting.xml",
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				Process.GetCurrentProcess().ProcessName);
			loadXmlSetting();

			comm = new NorriTroComm(this);
			// By this point loadXmlSetting has already forced checkBox1 on whenever auto-connect
			// is checked.
			if (checkBox1.IsChecked == true) {
				openPort();
			}
			aplList = listBox2;
			AssemblyTitleAttribute asmTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
			AssemblyFileVersionAttribute asmVer = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute));
			AssemblyCopyrightAttribute    asmCopyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));

			if (asmTitle != null) {
				textTitle.Text = asmTitle.Title;
				this.Title = asmTitle.Title;
			}
			if (asmVer != null) {
				textVersion.Text = "Version " + asmVer.Version;
			}
			textMessage.Text = "running on" + (b64Bit ? " 64bit OS" : " 32bit OS");
			copyright.Text = asmCopyright.Copyright;
		}

		/// <summary>
		/// Restores a minimized window before Show and Activate, so the window reappears at normal
		/// size after double-clicking the tray icon.
		/// </summary>
		public void showWindow() {
			if (this.WindowState == WindowState.Minimized) {
				this.WindowState = WindowState.Normal;
			}
			this.Show();
			this.Activate();
		}

/* tray icon */
		private void changeNotifyIcon(Icon icon) {
			// A non-null Dispatcher means the caller is off the UI thread. The same method is then
			// queued with the same argument, and it takes the direct branch on the UI thread.
			Dispatcher d = checkAccess();

			if (d != null) {
				d.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new changeNotifyIconDelegate(this.changeNotifyIcon), icon);
			} else {
				notifyIcon.Icon = icon;
			}
		}

		private void notifyIcon_Open(Object sender, EventArgs e) {
			showWindow();
		}

		private void notifyIcon_Exit(Object sender, EventArgs e) {
			bExitFlag = true;
			notifyIcon.Visible = false;
			Close();
		}

/* window event */
		private void Window_Closing(object sender, CancelEventArgs e) {
			// The close button only hides the window to the tray. An open help window is closed in
			// either case.
			if (bExitFlag == false) {
				Hide();
				e.Cancel = true;
			}
			if (helpWindow != null) {
				helpWindow.Close();
				helpWindow = null;
			}
		}

		private void Window_Closed(object sender, EventArgs e) {
			// Settings are saved only here, after a real exit, so changes are lost if the process
			// ends another way.
			comm.closeNetwork();
			saveXmlSetting();
		}

		private void Window_Rendered(object sender, EventArgs e) {
			// helpWindow exists here when loadXmlSetting hit a missing settings file. The
			// first-run help page is opened only if its resource text is non-empty.
			if (helpWindow != null) {
				String initHtml = global::NorriTro.Properties.Resources.htmlHelpFirst;
				if (!initHtml.Equals("")) {
					helpWindow.Show();
					if (helpWindow.WindowState == WindowState.Minimized) {
						helpWindow.WindowState = WindowState.Normal;
					}
					helpWindow.Activate();
					helpWindow.openHelp(initHtml);
				}
			}
		}

/* open socket */
		private void openPort() {
			int portNum;

			// A blank or non-numeric port stops here with a message, and the network stays closed.
			if (!Int32.TryParse(textBox3.Text, out portNum)) {
				messageUpdate(global::NorriTro.Properties.Resources.strMsg2, global::NorriTro.Properties.Resources.strTrayMsg1);
				return;
			}
			if (!comm.openNetwork(textBox1.Text, textBox2.Text, portNum)) {
				messageUpdate(comm.getErrorString(), global::NorriTro.Properties.Resources.strTrayMsg4);
				return;
			}
			// The keyword filter is refreshed only after the network opens successfully.
			keyword = (textBox2.Text.Length > 0);
			messageUpdate(global::NorriTro.Properties.Resources.strMsg3, global::NorriTro.Properties.Resources.strTrayMsg2);
			changeNotifyIcon(global::NorriTro.Properties.Resources.TrayIcon2);
		}

		private void setDefaultValue() {
			textBox1.Text = Environment.MachineName;
			// Defaults also feed the XML loader: they survive only when the file or a whole
			// element is missing.
			textBox2.Text = "My Keyword";
			textBox3.Text = "9821";
			keyword = true;
		}

/* load XML Settings */
		private void loadXmlSetting() {
			XmlDocument doc = new XmlDocument();
			bool bSettingLoaded = false;

			try {
				XmlElement xe;
				// Defaults are applied first, but GetAttribute returns an empty string for a
				// missing attribute. A network element without a port attribute therefore leaves
				// the port box empty, and openPort will reject it.
				setDefaultValue();

				doc.Load(settingFile);
				XmlElement xd = doc.DocumentElement;

				XmlNode xn = xd.SelectSingleNode("network");
				if (xn != null && xn.GetType().Equals(typeof(XmlElement))) {
					xe = (XmlElement)xn;
					textBox1.Text = xe.GetAttribute("name");
					textBox2.Text = xe.GetAttribute("keyword");
					textBox3.Text = xe.GetAttribute("port");
				}

				xn = xd.SelectSingleNode("option");
				if (xn != null && xn.GetType().Equals(typeof(XmlElement))) {
					xe = (XmlElement)xn;
					// The saved auto-scan choice is kept in valueCheckBox1 even when auto-connect
					// overrides the checkbox. Unchecking auto-connect can then restore it.
					valueCheckBox1 = (xe.GetAttribute("autoscan") == "yes");
					checkBox2.IsChecked = (xe.GetAttribute("autoconnect") == "yes");
					checkBox3.IsChecked = (xe.GetAttribute("shownokeyword") == "yes");
					checkBox4.IsChecked = (xe.GetAttribute("startupontasktray") == "yes");
					checkBox4.IsEnabled = (checkBox2.IsChecked == true);
					checkBox1.IsChecked = ((checkBox2.IsChecked == true) ? true : valueCheckBox1);
					checkBox1.IsEnabled = (checkBox2.IsChecked != true);
				}

				// The saved device name is read only when auto-connect is on, and the window
				// starts hidden only when start-on-tray is also set.
				if (checkBox2.IsChecked == true) {
					xn = xd.SelectSingleNode("device");
					if (xn != null && xn.GetType().Equals(typeof(XmlElement))) {
						xe = (XmlElement) xn;
						deviceName = xe.InnerText;
					}
					if (checkBox4.IsChecked == true) {
						Hide();
					}
				}

				String sName, sPath;
				foreach (XmlNode xMotionSetting in(xd.SelectNodes("motionsetting"))) {
					if (xMotionSetting.GetType().Equals(typeof(XmlElement))) {
						xe = (XmlElement)xMotionSetting;
						sName = xe.GetAttribute("name");
						sPath = xe.GetAttribute("path");
						// Only an entry named "standard" with an empty path fills standardSetting.
						// Every other entry becomes an application item in listBox2.
						if (sName.Equals("standard") && sPath.Equals("")) {
							bSettingLoaded = true;
							standardSetting.loadFromXml(xe);
						} else {
							AplList aplList = AplList.createListItem(sPath, sName, listBox2);
							if (aplList != null) {
								aplList.loadFromXml(xe);
								listBox2.Items.Add(aplList);
							}
							// The Windows Store entry is marked through bModern, and its delete
							// button is disabled so the entry cannot be removed.
							if (sPath.Equals("Windows Store apps::standard")) {
								MainWindow.bModern = true;
								aplList.delete.IsEnabled = false;
							}
						}
					}
				}
				// On a system flagged by bWin8 with no saved Windows Store entry, one is created
				// with pinch input set to TOUCH and value 0.
				if (bWin8 && !bModern) {
					AplList aplList = AplList.createListItem("Windows Store apps::standard", "Windows Store apps", listBox2);
					aplList.aplPinchSetting.setValue((int)MoveSetting.InputType.TOUCH, 0);
					aplList.delete.IsEnabled = false;
					listBox2.Items.Add(aplList);
				}
				AplList.updateList(listBox2);
			} catch (FileNotFoundException) {
				if (helpWindow == null) {
					helpWindow = new HelpWindow();
				}
			} catch (Exception exception) {
				Console.Write(exception.Message);
				if (bWin8 && !bModern) {
					AplList aplList = AplList.createListItem("Windows Store apps::standard", "Windows Store apps", listBox2);
					aplList.aplPinchSetting.setValue((int)MoveSetting.InputType.TOUCH, 0);
					aplList.delete.IsEnabled = false;
					listBox2.Items.Add(aplList);
				}
				AplList.updateList(listBox2);
			}
			// With no standard entry loaded, or after any exception, the standard motion settings
			// fall back to defaults.
			if (!bSettingLoaded) {
				standardSetting.setToDefault();
			}
			doc = null;
		}

/* save XML Settings */
		private void saveXmlSetting() {
			XmlDocument doc = new XmlDocument();
			try {
				XmlElement xe;

				XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
				doc.AppendChild(dec);

				XmlElement xd = doc.CreateElement("settings");
				doc.AppendChild(xd);

				xe = doc.CreateElement("network");
				xe.SetAttribute("name", textBox1.Text);
				xe.SetAttribute("keyword", textBox2.Text);
				xe.SetAttribute("port", textBox3.Text);
				xd.AppendChild(xe);

				xe = doc.CreateElement("option");
				// The saved auto-scan value comes from valueCheckBox1, so the forced-on state
				// caused by auto-connect is not written. A null value is saved as "no".
				xe.SetAttribute("autoscan", ((valueCheckBox1 == true) ? "yes" : "no"));
				xe.SetAttribute("autoconnect", ((checkBox2.IsChecked == true) ? "yes" : "no"));
				xe.SetAttribute("shownokeyword", ((checkBox3.IsChecked == true) ? "yes" : "no"));
				xe.SetAttribute("startupontasktray", ((checkBox4.IsChecked == true) ? "yes" : "no"));
				xd.AppendChild(xe);

				// The device element is always written and stays empty until a device has
				// connected or been loaded.
				xe = doc.CreateElement("device");
				if (deviceName != null) {
					xe.InnerText = deviceName;
				}
				xd.AppendChild(xe);

				xe = doc.CreateElement("motionsetting");
				xe.SetAttribute("name", "standard");
				standardSetting.saveToXml(doc, xe);
				xd.AppendChild(xe);

				// Application entries are written in list order with their name and path, matching
				// how loadXmlSetting rebuilds them.
				foreach(AplList aplList in listBox2.Items) {
					xe = doc.CreateElement("motionsetting");
					xe.SetAttribute("name", aplList.textBox1.Text);
					xe.SetAttribute("path", aplList.exePath);
					aplList.saveToXml(doc, xe);
					xd.AppendChild(xe);
				}

				doc.Save(settingFile);
			} catch (Exception exception) {
				Console.Write(exception.Message);
			}
			doc = null;
		}

		public void updateTrayIconMsg(String addstr) {
			// NotifyIcon refuses a text longer than 63 characters, as a long phone name would make it.
			String text = "TapMouse receiver:" + addstr;
			// The prefix is 18 characters, so any addstr longer than 45 characters is cut off.
			notifyIcon.Text = (text.Length > 63) ? text.Substring(0, 63) : text;
		}

		/// <summary>
		/// Every message shown by messageUpdate clears this flag. messageReset restores the default
		/// text only if nothing else was shown during its wait.
		/// </summary>
		private bool delayReq;
		private void messageUpdate(String message, String traymessage) {
			Dispatcher d = checkAccess();
			if (d != null) {
				d.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new messageUpdateDelegate(this.messageUpdate), message, traymessage);
			} else {
				label4.Content = message;
				updateTrayIconMsg(traymessage);
				delayReq = false;
			}
		}

		/// <summary>
		/// Runs on its own thread: it waits 5 seconds, then shows the network-open message again
		/// through messageUpdate.
		/// </summary>
		private void messageReset() {
			Thread.Sleep(5000);
			if (delayReq) {
				messageUpdate(global::NorriTro.Properties.Resources.strMsg3, global::NorriTro.Properties.Resources.strTrayMsg2);
			}
		}

	/* NorriTroCommInterface */
		public void clearItems() {
			listBox1.Items.Clear();
		}

	/* return;false=to be suspended */
		public bool onRecvDevInfo(String devName, int keyLength, IPAddress ipaddr, bool bFree, bool bAdd) {
			/* remove */
			Thread thread;
			// Any existing entry with the same address is removed first, so a repeated
			// announcement replaces the item instead of duplicating it. If that entry was
			// connected, the status drops back to OpenNetwork and a disconnect message is shown
			// with a timed reset.
			foreach (deviceList item in listBox1.Items) {
				if (item.ipAddress.Equals(ipaddr)) {
					if (item.connected) {
						comm.setStatus(NorriTroStatus.OpenNetwork);
						messageUpdate(String.Format(global::NorriTro.Properties.Resources.strMsg6,deviceName), global::NorriTro.Properties.Resources.strTrayMsg2);
						thread = new Thread(new ThreadStart(this.messageReset));
						delayReq = true;
						thread.Start();
					}
					listBox1.Items.Remove(item);
					break;
				}
			}

			/* add */
			if (bAdd) {
				deviceList dev = new deviceList(devName, keyLength, ipaddr, bFree);
				// A device without a key is hidden when a keyword is in effect and the
				// show-no-keyword box is unchecked. checkBox3_Unchecked applies the same rule.
				if (checkBox3.IsChecked != true && keyword && keyLength == 0) {
					dev.Visibility = Visibility.Collapsed;
				}
				listBox1.Items.Add(dev);
				if (dev.Visibility != Visibility.Collapsed && comm.getCurrentStatus() != NorriTroStatus.ConnectDevice) {
					// Auto-connect applies only to a visible device whose name equals the saved
					// device name, and only while no device is connected.
					if (checkBox2.IsChecked == true && devName == deviceName) {
						//背景説明：
						//iPhoneのプロセスは、ユーザがフォースクィットしていなくてもiOSにサスペンドされたり
						//強制的に停止されるので、受信スレッドを起動するタイミングと、接続確認("i"プロトコル送信)のタイミングが
						//問題となる。
						//off:接続メニューをタップされたら、iPhoneアプリケーションは受信スレッドを起動して、"i"プロトコルを送信するため
						//    以下の遅延は不要。
						//on:TapMouse起動でWindowsPCが接続を開始する場合はiPhoneのエントリをタップさせて、その直後に"i"プロトコルを
						//   送信するが、リスナーが起動していない可能性が高い。そのため、数百ms待たないとなりません。
						Thread.Sleep(200);
						connectToDevice(ipaddr);
					}
				}
			}
			// Every path returns true.
			return true;
		}

		public void onDeviceConnected(IPAddress ipaddr, bool result) {
			foreach (deviceList item in listBox1.Items) {
				if (item.ipAddress.Equals(ipaddr)) {
					if (result) {
						// Storing the name here makes this device the auto-connect target written
						// by saveXmlSetting.
						deviceName = item.deviceName.Content.ToString();
						messageUpdate(String.Format(global::NorriTro.Properties.Resources.strMsg5,deviceName),
						  String.Format(global::NorriTro.Properties.Resources.strTrayMsg3,deviceName));
						changeNotifyIcon(global::NorriTro.Properties.Resources.TrayIcon3);
						item.connected = true;
						listBox1.SelectedItem = item;
						// A device flagged free sets iMaxSettings to 11; any other device sets it
						// to 0.
						NorriTroEventProc.iMaxSettings = (item.free ? 11 : 0);
					} else {
						messageUpdate(global::NorriTro.Properties.Resources.strMsg4, global::NorriTro.Properties.Resources.strTrayMsg2);
					}
					break;
				}
			}
		}

		public void onDeviceDisconnected(IPAddress ipaddr) {
			foreach (deviceList item in listBox1.Items) {
				if (item.ipAddress.Equals(ipaddr)) {
					if (item.connected) {
						comm.setStatus(NorriTroStatus.OpenNetwork);
					}
					listBox1.UnselectAll();
					break;
				}
			}
			// The disconnect message and icon change happen even when no list item matched the
			// address.
			messageUpdate(String.Format(global::NorriTro.Properties.Resources.strMsg6,deviceName), global::NorriTro.Properties.Resources.strTrayMsg2);
			changeNotifyIcon(global::NorriTro.Properties.Resources.TrayIcon2);
			Thread thread = new Thread(new ThreadStart(this.messageReset));
			delayReq = true;
			thread.Start();
		}

		public void onEventReceived(Collection<NorriTroEvent> events) {
			foreach(NorriTroEvent e in events) {
				e.procNorritroEvent();
			}
		}

		public void alert() {
			messageUpdate(comm.getErrorString(), global::NorriTro.Properties.Resources.strTrayMsg4);
		}

		/// <summary>
		/// Returns null on the UI thread; otherwise returns the window's Dispatcher, so the caller
		/// can queue itself.
		/// </summary>
		public Dispatcher checkAccess() {
			if (!this.CheckAccess()){
				return this.Dispatcher;
			}
			return null;
		}

		private void clearUndo(TextBox tb) {
			// Turning IsUndoEnabled off clears the TextBox undo stack, and turning it back on
			// starts a new, empty one.
			tb.IsUndoEnabled = false;
			tb.IsUndoEnabled = true;
		}

	/* event handling */
		private void textBox3_TextChanged(object sender, TextChangedEventArgs e) {
			Int32 n;

			// Accepted text, either empty or an Int32 (TryParse also allows a sign and surrounding
			// spaces), is locked as an undo unit. Anything else is undone back to that point. For
			// example, typing "a" after "98" reverts the box to "98". Both actions are queued so
			// they run after the text change finishes.
			if (textBox3.Text.Length == 0 || Int32.TryParse(textBox3.Text, out n)) {
				this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new LockCurrentUndoUnitDelegate(textBox3.LockCurrentUndoUnit));
			} else {
				this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new undoDelegate(textBox3.Undo));
			}
		}

		private void button1_Click(object sender, RoutedEventArgs e) {
			// Closes the network and resets the fields to defaults without saving. The file
			// changes only on exit.
			comm.closeNetwork();
			changeNotifyIcon(global::NorriTro.Properties.Resources.TrayIcon1);
			messageUpdate(global::NorriTro.Properties.Resources.strMsg1, global::NorriTro.Properties.Resources.strTrayMsg1);
			setDefaultValue();
		}

		private void button2_Click(object sender, RoutedEventArgs e) {
			openPort();
		}

		private void button3_Click(object sender, RoutedEventArgs e) {
			target = (deviceList)listBox1.SelectedItem;

			if (target != null) {
				connectToDevice(target.ipAddress);
			}
		}

		private void button4_Click(object sender, RoutedEventArgs e) {
			// Sends a disconnect for each item marked connected.
			foreach (deviceList dev in listBox1.Items) {
				if (dev.connected == true) {
					comm.disconnectDevice(dev.ipAddress);
				}
			}
		}

		private void button5_Click(object sender, RoutedEventArgs e) {
			if (helpWindow == null) {
				helpWindow = new HelpWindow();
			}
			helpWindow.Show();
			if (helpWindow.WindowState == WindowState.Minimized) {
				helpWindow.WindowState = WindowState.Normal;
			}
			helpWindow.Activate();
			helpWindow.openHelpTop();
		}

		private void button6_Click(object sender, RoutedEventArgs e) {
			this.Hide();
		}

		private bool? valueCheckBox1;

		private void checkBox1_Click(object sender, RoutedEventArgs e) {
			valueCheckBox1 = checkBox1.IsChecked;
		}

		private void checkBox2_Checked(object sender, RoutedEventArgs e) {
			// Auto-connect needs scanning, so auto-scan is forced on and locked, and start-on-tray
			// becomes available.
			checkBox1.IsChecked = true;
			checkBox1.IsEnabled = false;
			checkBox4.IsEnabled = true;
		}

		private void checkBox2_Unchecked(object sender, RoutedEventArgs e) {
			checkBox1.IsEnabled = true;
			// The auto-scan state the user last clicked comes back once auto-connect is turned
			// off.
			checkBox1.IsChecked = valueCheckBox1;
			checkBox4.IsEnabled = false;
		}

		private void checkBox3_Checked(object sender, RoutedEventArgs e) {
			foreach (deviceList dev in listBox1.Items) {
				dev.Visibility = Visibility.Visible;
			}
		}

		private void checkBox3_Unchecked(object sender, RoutedEventArgs e) {
			foreach (deviceList dev in listBox1.Items) {
				if (keyword && dev.getKeywordLength() == 0) {
					dev.Visibility = Visibility.Collapsed;
				}
			}
		}

		private void connectToDevice(IPAddress ipaddr) {
			// A watcher thread starts only when connectDevice reports that the request was sent.
			if (comm.connectDevice(ipaddr)) {
				Thread thread = new Thread(new ParameterizedThreadStart(this.connectCheck));
				thread.Start(ipaddr);
			}
		}

		private void labelupdate() {
			messageUpdate(global::NorriTro.Properties.Resources.strMsg3, global::NorriTro.Properties.Resources.strTrayMsg2);
			changeNotifyIcon(global::NorriTro.Properties.Resources.TrayIcon2);
		}

		private void connectCheck(object ipaddr) {
			// If the status is still InquireDevice after one second, the device did not answer.
			// The attempt is dropped, and the label and icon go back to the network-open state on
			// the UI thread.
			Thread.Sleep(1000);
			if (comm.getCurrentStatus() == NorriTroStatus.InquireDevice) {
				comm.disconnectDevice((IPAddress)ipaddr);
				Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new labelUpdateDelegate(this.labelupdate));
			}
		}

		private void listBox1_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			target = (deviceList)listBox1.SelectedItem;

			if (target != null) {
				connectToDevice(target.ipAddress);
			}
		}

		private void listBox2_Drop(object sender, DragEventArgs e) {
			object obj = e.Data.GetData(DataFormats.FileDrop);
			if (obj != null) {
				// Each dropped path is tried in turn until one new item is inserted at the top.
				// For example, if three files are dropped and the first is already listed, the
				// second is added and the third is ignored. Paths that create no item are skipped.
				foreach(string path in (string[])obj) {
					AplList aplList = AplList.createListItem(path, null, listBox2);
					if (aplList != null) {
						bool bInsert = true;
						foreach(AplList item in listBox2.Items) {
							if (item.textBlock1.Text == aplList.textBlock1.Text) {
								bInsert = false;
								break;
							}
						}
						if (bInsert) {
							listBox2.Items.Insert(0, aplList);
							AplList.updateList(listBox2);
							break;
						}
					}
				}
			}
		}
	}
}
