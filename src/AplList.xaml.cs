/*
 * Builds and manages one per-application gesture settings row in a WPF list. A factory turns a
 * program, shortcut or store-app path into a row showing its name, path and shell icon, and the
 * row's buttons reorder or delete it inside the owning ListBox. Checkboxes and sliders feed
 * private override flags and ranges; loadFromXml fills them from an application's settings
 * element, and saveToXml writes them back in the same shape. At gesture time, IsTarget matches a
 * program path, and the getters return the row's own values or fall back to
 * StandardSetting.currentSetting. updateList must run after every reorder, because the move
 * buttons rely on the index it assigns.
 */
using System;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Collections.Generic;

namespace NorriTro {
	/// <summary>
	/// Interaction logic for AplList.xaml
	/// </summary>
	public partial class AplList : System.Windows.Controls.UserControl, SettingValue, System.Windows.Markup.IComponentConnector
	{
		
		/// <summary>
		/// Program path this row applies to; for a shortcut it holds the resolved target, and
		/// IsTarget compares against it.
		/// </summary>
		public String exePath;

		/// <summary>
		/// Backing value for IsSettingEnabled; the setter also keeps both toggle controls in step
		/// with it.
		/// </summary>
		bool targetEnabled = false;
		/// <summary>
		/// Override flags: when set, the matching range and reverse properties use this row's
		/// values instead of the standard setting.
		/// </summary>
		bool bPan = false, bPinch = false, bRotate = false;

		/// <summary>
		/// Per-application ranges, copied from the sliders by their ValueChanged handlers.
		/// </summary>
		double _panRange, _pinchRange, _rotationRange;

		public bool bAplPanReverse = false, bAplPinchReverse = false, bAplRotateReverse = false;
		
		/// <summary>
		/// Setter sets the toggle text to the enabled or disabled resource string and checks or
		/// unchecks both button1 and Enable, so either control reflects a change made through the
		/// other.
		/// </summary>
		public bool IsSettingEnabled
		{
			get { return targetEnabled; }
			set { targetEnabled = value; button1.Content = value ? Properties.Resources.strEnabled : Properties.Resources.strDisabled; button1.IsChecked = targetEnabled; Enable.IsChecked = targetEnabled; }
		}

		public AplList()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Owning list, set only by createListItem; the move and delete handlers need it to be
		/// non-null.
		/// </summary>
		private ListBox listBox;

		/// <summary>
		/// Captures everything after the store-apps prefix; a capture of exactly "standard" marks
		/// the entry whose display name cannot be edited.
		/// </summary>
		private static Regex storeApps = new Regex("^Windows Store apps::(.*)");
		/// <summary>
		/// Returns a row for a store-app entry (Windows 8 only), a .exe or .com file, or a .lnk
		/// whose target is one of those, and null for any other extension or any exception. When
		/// name is null, the file name without extension is used, e.g. "C:\Tools\calc.exe" gives
		/// "calc". Extension checks are ordinal and case-sensitive.
		/// </summary>
		public static AplList createListItem(String path, String name, ListBox list)
		{
			try
			{
				if (MainWindow.bWin8)
				{
					Match match = storeApps.Match(path);
					if (match.Success)
					{
						AplList item0 = new AplList();
						if (match.Groups[1].Value.Equals("standard"))
						{
							item0.textBox1.IsEnabled = false;
						}
						item0.textBlock1.Text = path;
						item0.textBox1.Text = name;
						item0.exePath = path;
						item0.listBox = list;
						item0.IsSettingEnabled = true;

						// Store apps have no file to take an icon from, so a bundled image is
						// shown instead.
						BitmapImage bmpImg = new BitmapImage();
						bmpImg.BeginInit();
						bmpImg.UriSource = new Uri("/TapMouse;component/Resources/storeapps.png", UriKind.Relative);
						bmpImg.EndInit();
						item0.image1.Source = bmpImg;

						return item0;
					}
				}
				if (name == null)
				{
					name = Path.GetFileNameWithoutExtension(path);
				}
				
				String ext = Path.GetExtension(path);
				String outPath;
				if (ext == ".lnk")
				{
					// CoCreateInstance is declared with PreserveSig = false, so a failing HRESULT
					// throws and lands in the catch, which returns null.
					IShellLink link = (IShellLink)CoCreateInstance(CLSID_ShellLink, null, 1, IID_IShellLink);
					if (link == null)
					{
						return null;
					}

					/* 64bitOS対応 */
					IntPtr ptrFile = IntPtr.Zero;
					// Gets the interface ID from the GuidAttribute on the managed IPersistFile
					// declaration so it can be queried from the shell link.
					System.Guid iid = Marshal.GenerateGuidForType( typeof(System.Runtime.InteropServices.ComTypes.IPersistFile));

					IntPtr ptrLink = Marshal.GetIUnknownForObject( link );
					// GetIUnknownForObject and QueryInterface each add a reference; both are
					// released once the runtime wrapper holds its own.
					Marshal.QueryInterface( ptrLink, ref iid, out ptrFile );
                    IPersistFile persistFile = (IPersistFile)Marshal.GetObjectForIUnknown(ptrFile);
					Marshal.Release( ptrFile );
					Marshal.Release( ptrLink );
					// Loading the .lnk file into the link object must come before GetPath, which
					// reads the target from the loaded shortcut.
					persistFile.Load( path, 0 );

					// Buffer capacity matches the character count passed to GetPath, so the target
					// path cannot outgrow it.
					StringBuilder exe = new StringBuilder(260, 260);
					WIN32_FIND_DATAA findData = new WIN32_FIND_DATAA();
					link.GetPath(exe, 260, ref findData, 0);
					Console.Write("{0}\n", exe.ToString());

					outPath = exe.ToString();
					// The extension is taken again from the target, so a shortcut to anything but
					// .exe or .com falls through to return null.
					ext = Path.GetExtension(outPath);
				}
				else
				{
					outPath = path;
				}
				if (ext == ".com" || ext == ".exe")
				{
					AplList item0 = new AplList();
					item0.textBox1.Text = name;
					item0.textBlock1.Text = outPath;
					item0.exePath = outPath;
					SHFILEINFO shfi = new SHFILEINFO();
					uint shfiSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(shfi.GetType());
					SHGetFileInfo(outPath, 0x80, ref shfi, shfiSize, 0x4000 | 0x000000010); // SHGFI_SYSICONINDEX|SHGFI_USEFILEATTRIBUTES
					IImageList imglist = (IImageList)SHGetImageList(2, IID_IImageList); // SHIL_EXTRALARGE

					IntPtr icon = new IntPtr();
					// Index from SHGetFileInfo selects the icon in the extra-large system image
					// list; GetIcon fills in a handle owned by this code.
					imglist.GetIcon(shfi.iIcon, 0, ref icon);

					// Copies a 48 by 48 region of the icon into a WPF bitmap, so the native handle
					// can be destroyed straight after.
					BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHIcon(
							icon,
							new Int32Rect(0, 0, 48, 48),
							BitmapSizeOptions.FromEmptyOptions());

					item0.image1.Source = bitmapSource;
					DestroyIcon(icon);
					item0.listBox = list;
					// A row whose program file no longer exists is still created, but starts
					// disabled.
					item0.IsSettingEnabled = File.Exists(outPath);

					return item0;
				}
			}
			catch
			{
				return null;
			}

			return null;

		}

		/// <summary>
		/// Restripes rows and renumbers index after any change. The first row cannot move up and
		/// the last cannot move down; with three rows, row 0 loses toTop and Up and row 2 loses
		/// Down and toBottom, and a single row has all four move buttons disabled.
		/// </summary>
		public static void updateList(ListBox listBox)
		{
			int i = 0;
			foreach (AplList item0 in listBox.Items)
			{
				item0.Background = (i % 2 == 0) ? Brushes.WhiteSmoke : Brushes.LightGray;
				item0.toTop.IsEnabled = (i != 0);
				item0.Up.IsEnabled = (i != 0);
				item0.Down.IsEnabled = (i != listBox.Items.Count - 1);
				item0.toBottom.IsEnabled = (i != listBox.Items.Count - 1);

				item0.index = i++;
			}
		}
		/// <summary>
		/// Position in listBox, written only by updateList; Up_Click and Down_Click use it as the
		/// insertion point.
		/// </summary>
		public int index = 0;

		/// <summary>
		/// Applies a saved application element to this row. Each child element is optional, and a
		/// missing one leaves the matching controls unchanged.
		/// </summary>
		public void loadFromXml(XmlElement element)
		{
			try
			{
				// Ands with the current state, so the saved attribute can only turn the row off; a
				// row made disabled because its file is missing stays disabled.
				IsSettingEnabled &= element.GetAttribute("enabled").Equals("true");

				XmlNode node = element.SelectSingleNode("level");
				if (node != null && node.GetType().Equals(typeof(XmlElement)))
				{
					XmlElement element2 = (XmlElement)node;

					// Level values are signed: the magnitude goes to the slider and the sign
					// chooses the override. For example, 5 gives slider 5 with the override on,
					// while a missing attribute gives -8, so slider 8 with the override off.
					double dLevel = XmlParser.getAttributeInt(element2, "pan", -8);

					slider3_1.Value = (dLevel < 0) ? -dLevel : dLevel;
					bPan = dLevel >= 0;
					checkbox3_1.IsChecked = bPan;

					dLevel = XmlParser.getAttributeInt(element2, "pinch", -8);
					slider3_2.Value = (dLevel < 0) ? -dLevel : dLevel;
					bPinch = dLevel >= 0;
					checkbox3_2.IsChecked = bPinch;
					
					dLevel = XmlParser.getAttributeInt(element2, "rotation", -8);
					slider3_3.Value = (dLevel < 0) ? -dLevel : dLevel;
					bRotate = dLevel >= 0;
					checkbox3_3.IsChecked = bRotate;

					bAplPanReverse = XmlParser.getAttributeBool(element2, "panreverse");
					checkbox3_1_rev.IsChecked = bAplPanReverse;

					bAplPinchReverse = XmlParser.getAttributeBool(element2, "pinchreverse");
					checkbox3_2_rev.IsChecked = bAplPinchReverse;

					bAplRotateReverse = XmlParser.getAttributeBool(element2, "rotationreverse");
					checkbox3_3_rev.IsChecked = bAplRotateReverse;
				}

				// Each finger element from finger1 to finger4 is passed to the tap setting with
				// the same number; an absent finger keeps its current value.
				node = element.SelectSingleNode("tap"); // levelとおんなじ方は行けそう
				if (node != null && node.GetType().Equals(typeof(XmlElement)))
				{
					XmlElement element2 = (XmlElement)node;

					node = element2.SelectSingleNode("finger1");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplTapSetting1.loadFromXml((XmlElement)node);
					}

					node = element2.SelectSingleNode("finger2");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplTapSetting2.loadFromXml((XmlElement)node);
					}

					node = element2.SelectSingleNode("finger3");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplTapSetting3.loadFromXml((XmlElement)node);
					}

					node = element2.SelectSingleNode("finger4");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplTapSetting4.loadFromXml((XmlElement)node);
					}
				}

				node = element.SelectSingleNode("panswipe"); // levelとおんなじ方は行けそう
				if (node != null && node.GetType().Equals(typeof(XmlElement)))
				{
					XmlElement element2 = (XmlElement)node;

					node = element2.SelectSingleNode("finger1");
					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplPanSetting1.loadFromXml((XmlElement)node);
					}

					node = element2.SelectSingleNode("finger2");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplPanSetting2.loadFromXml((XmlElement)node);
					}

					node = element2.SelectSingleNode("finger3");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplPanSetting3.loadFromXml((XmlElement)node);
					}

					node = element2.SelectSingleNode("finger4");

					if (node != null && node.GetType().Equals(typeof(XmlElement)))
					{
						aplPanSetting4.loadFromXml((XmlElement)node);
					}
				}

				node = element.SelectSingleNode("pinch"); // levelとおんなじ方は行けそう
				if (node != null && node.GetType().Equals(typeof(XmlElement)))
				{
					XmlElement element2 = (XmlElement)node;

					// Missing type or key attributes load as 0.
					aplPinchSetting.setValue(XmlParser.getAttributeInt(element2, "type", 0), XmlParser.getAttributeInt(element2, "key", 0));
				}

				node = element.SelectSingleNode("rotation"); // levelとおんなじ方は行けそう
				if (node != null && node.GetType().Equals(typeof(XmlElement)))
				{
					XmlElement element2 = (XmlElement)node;

					aplRotationSetting.setValue(XmlParser.getAttributeInt(element2, "type", 0), XmlParser.getAttributeInt(element2, "key", 0));
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}
		/// <summary>
		/// Writes the same element layout that loadFromXml reads. The level ranges carry the
		/// override flag as their sign, for example range 8 with the override off is written as -8.
		/// </summary>
		public void saveToXml(XmlDocument doc, XmlElement element)
		{
			element.SetAttribute("enabled", IsSettingEnabled ? "true" : "false");

			XmlElement targetElement1 = doc.CreateElement("level");

			targetElement1.SetAttribute("pan", (_panRange * (bPan ? +1 : -1)).ToString());
			targetElement1.SetAttribute("pinch", (_pinchRange * (bPinch ? +1 : -1)).ToString());
			targetElement1.SetAttribute("rotation", (_rotationRange * (bRotate ? +1 : -1)).ToString());

			// Written with bool.ToString, giving "True" or "False".
			targetElement1.SetAttribute("panreverse", bAplPanReverse.ToString());
			targetElement1.SetAttribute("pinchreverse", bAplPinchReverse.ToString());
			targetElement1.SetAttribute("rotationreverse", bAplRotateReverse.ToString());

			element.AppendChild(targetElement1);

			XmlElement targetElement2 = doc.CreateElement("tap");
			XmlElement targetElementA = doc.CreateElement("finger1");

			aplTapSetting1.saveToXml(targetElementA);
			targetElement2.AppendChild(targetElementA);

			targetElementA = doc.CreateElement("finger2");

			aplTapSetting2.saveToXml(targetElementA);
			targetElement2.AppendChild(targetElementA);

			targetElementA = doc.CreateElement("finger3");

			aplTapSetting3.saveToXml(targetElementA);
			targetElement2.AppendChild(targetElementA);

			targetElementA = doc.CreateElement("finger4");

			aplTapSetting4.saveToXml(targetElementA);
			targetElement2.AppendChild(targetElementA);

			element.AppendChild(targetElement2);

			XmlElement targetElement3 = doc.CreateElement("panswipe");
			XmlElement targetElementB = doc.CreateElement("finger1");

			aplPanSetting1.saveToXml(doc, targetElementB);
			targetElement3.AppendChild(targetElementB);

			// Appending an element that is already a child moves it to the end rather than
			// duplicating it, so panswipe appears once.
			element.AppendChild(targetElement3);

			targetElementB = doc.CreateElement("finger2");

			aplPanSetting2.saveToXml(doc, targetElementB);
			targetElement3.AppendChild(targetElementB);

			element.AppendChild(targetElement3);

			targetElementB = doc.CreateElement("finger3");

			aplPanSetting3.saveToXml(doc, targetElementB);
			targetElement3.AppendChild(targetElementB);

			element.AppendChild(targetElement3);

			targetElementB = doc.CreateElement("finger4");

			aplPanSetting4.saveToXml(doc, targetElementB);
			targetElement3.AppendChild(targetElementB);

			element.AppendChild(targetElement3);

			XmlElement targetElement4 = doc.CreateElement("pinch");

			targetElement4.SetAttribute("type", aplPinchSetting.type.ToString());
			targetElement4.SetAttribute("key", aplPinchSetting.key.ToString());

			element.AppendChild(targetElement4);

			XmlElement targetElement5 = doc.CreateElement("rotation");

			targetElement5.SetAttribute("type", aplRotationSetting.type.ToString());
			targetElement5.SetAttribute("key", aplRotationSetting.key.ToString());

			element.AppendChild(targetElement5);
		}


		[DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		static extern object CoCreateInstance([In, MarshalAs(UnmanagedType.LPStruct)] System.Guid rclsid, [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, int dwClsContext, [In, MarshalAs(UnmanagedType.LPStruct)] System.Guid riid);
		[DllImport("shell32.dll", ExactSpelling = true, PreserveSig = false)]
		[return: MarshalAs(UnmanagedType.Interface)]
		static extern object SHGetImageList(int iImageList, [In, MarshalAs(UnmanagedType.LPStruct)] System.Guid riid);

		/// <summary>
		/// Class and interface IDs passed to CoCreateInstance and SHGetImageList; they must match
		/// the shell's COM definitions.
		/// </summary>
		static System.Guid CLSID_ShellLink = new System.Guid("{00021401-0000-0000-C000-000000000046}");
		static System.Guid IID_IShellLink = new System.Guid("{000214EE-0000-0000-C000-000000000046}");
		static System.Guid IID_IImageList = new System.Guid("{46EB5926-582E-4017-9FDF-E8998DAA0950}");

		[DllImport("shell32.dll", ExactSpelling = true)]
		static extern IntPtr SHGetFileInfo(string pszPath, int dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
		[DllImport("user32.dll")]
		static extern Boolean DestroyIcon(IntPtr handle);

		/// <summary>
		/// A disabled row never matches; otherwise the path must equal exePath ignoring case, with
		/// no normalisation of the path.
		/// </summary>
		public bool IsTarget(String path)
		{
			if (!IsSettingEnabled)
			{
				return false;
			}
			return path.Equals(exePath, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Maps finger counts 1 to 4 to their pan-swipe settings and returns null for any other
		/// count. A negative type means the setting defers to its standardInfo.
		/// </summary>
		public PanInfo getPanInfo(int num)
		{
			AplPanSetting info;
			switch (num)
			{
				case 4:
					{
						info = aplPanSetting4;
					}
					break;
				case 3:
					{
						info = aplPanSetting3;
					}
					break;
				case 2:
					{
						info = aplPanSetting2;
					}
					break;
				case 1:
					{
						info = aplPanSetting1;
					}
					break;
				default:
					{
						info = null;
					}
					break;
			}
			if (info == null)
				return null;
			if (info.type < 0)
				return info.standardInfo;
			return info;
		}

		/// <summary>
		/// Same finger mapping as getPanInfo, but the fallback to standardInfo is chosen by the
		/// selected key being VK_Default.
		/// </summary>
		public TapInfo getTapInfo(int num)
		{
			AplTapSetting info;
			switch (num)
			{
				case 4:
					{
						info = aplTapSetting4;
					}
					break;
				case 3:
					{
						info = aplTapSetting3;
					}
					break;
				case 2:
					{
						info = aplTapSetting2;
					}
					break;
				case 1:
					{
						info = aplTapSetting1;
					}
					break;
				default:
					{
						info = null;
					}
					break;
			}
			if (info == null)
				return null;
			if (info.selectedItem.key == vk.VK_Default)
				return info.standardInfo;
			return info;
		}

		/// <summary>
		/// A negative type defers to the global pinch setting; type 0, which a missing attribute
		/// loads, keeps this row's setting.
		/// </summary>
		public MoveInfo getPinchInfo()
		{
			if (aplPinchSetting.type < 0)
				return StandardSetting.currentSetting.getPinchInfo();
			else
				return aplPinchSetting;
		}

		public MoveInfo getRotationInfo()
		{
			if (aplRotationSetting.type < 0)
				return StandardSetting.currentSetting.getRotationInfo();
			else
				return aplRotationSetting;
		}

		/// <summary>
		/// Cursor speeds, tap range and swipe range have no per-application value and always come
		/// from the current standard setting.
		/// </summary>
		public double cursorSpeed1 { get { return StandardSetting.currentSetting.cursorSpeed1; } }
		public double cursorSpeed2 { get { return StandardSetting.currentSetting.cursorSpeed2; } }
		public double tapRange { get { return StandardSetting.currentSetting.tapRange; } }
		public double swipeRange { get { return StandardSetting.currentSetting.swipeRange; } }

		/// <summary>
		/// Each reverse flag follows the same override checkbox as its range, so turning the
		/// override off restores both the standard range and the standard direction.
		/// </summary>
		public double panRange { get { return bPan ? _panRange : StandardSetting.currentSetting.panRange; } }
		public double pinchRange { get { return bPinch ? _pinchRange : StandardSetting.currentSetting.pinchRange; } }
		public double rotationRange { get { return bRotate ? _rotationRange : StandardSetting.currentSetting.rotationRange; } }
		public bool bPanReverse { get { return bPan ? bAplPanReverse : StandardSetting.currentSetting.bPanReverse; } }
		public bool bPinchReverse { get { return bPinch ? bAplPinchReverse : StandardSetting.currentSetting.bPinchReverse; } }
		public bool bRotateReverse { get { return bRotate ? bAplRotateReverse : StandardSetting.currentSetting.bRotateReverse; } }

		private void checkbox3_1_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			bPan = (bool)checkbox3_1.IsChecked;
		}

		private void checkbox3_2_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			bPinch = (bool)checkbox3_2.IsChecked;
		}

		private void checkbox3_3_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			bRotate = (bool)checkbox3_3.IsChecked;
		}

		private void checkBox3_1_rev_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			bAplPanReverse = (bool)checkbox3_1_rev.IsChecked;
		}

		private void checkBox3_2_rev_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			bAplPinchReverse = (bool)checkbox3_2_rev.IsChecked;
		}

		private void checkBox3_3_rev_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			bAplRotateReverse = (bool)checkbox3_3_rev.IsChecked;
		}

		private void slider3_1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			_panRange = slider3_1.Value;
		}

		private void slider3_2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			_pinchRange = slider3_2.Value;
		}

		private void slider3_3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			_rotationRange = slider3_3.Value;
		}

		private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Comparing with true treats a null IsChecked as false; the setter then updates Enable
			// as well.
			IsSettingEnabled = button1.IsChecked == true;
		}

		private void enable_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			IsSettingEnabled = (bool)Enable.IsChecked;
		}

		private void toTop_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			listBox.Items.Remove(this);
			listBox.Items.Insert(0, this);
			updateList(listBox);
		}

		/// <summary>
		/// Relies on updateList having disabled this button on row 0, since Insert at index - 1
		/// would be out of range there.
		/// </summary>
		private void Up_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			listBox.Items.Remove(this);
			listBox.Items.Insert(index - 1, this);
			updateList(listBox);
		}

		/// <summary>
		/// After Remove, the following row shifts up into this index, so inserting at index + 1
		/// places this row after it. For example, row B at 1 in A, B, C gives A, C, B.
		/// </summary>
		private void Down_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			listBox.Items.Remove(this);
			listBox.Items.Insert(index + 1, this);
			updateList(listBox);
		}

		private void toBottom_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			listBox.Items.Remove(this);
			listBox.Items.Add(this);
			updateList(listBox);
		}

		/// <summary>
		/// Removes the row only after OK in the confirmation box, then renumbers the rest.
		/// </summary>
		private void delete_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			MessageBoxResult result = MessageBox.Show(Properties.Resources.strAlerttoDeleteMsg, Properties.Resources.strAlerttoDeleteTitle, MessageBoxButton.OKCancel);
			if (result == MessageBoxResult.OK)
			{
				listBox.Items.Remove(this);
				updateList(listBox);
			}
		}
	}
}
