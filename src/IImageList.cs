using System;
using System.Runtime.InteropServices;

namespace NorriTro {
	/// <summary>
	/// The system image list. The methods before GetIcon hold their vtable places and are never
	/// called; nothing after GetIcon is declared.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("46EB5926-582E-4017-9FDF-E8998DAA0950")]
	public interface IImageList {
		[PreserveSig]
		int Add(IntPtr hbmImage, IntPtr hbmMask, ref int pi);
		[PreserveSig]
		int ReplaceIcon(int i, IntPtr hicon, ref int pi);
		[PreserveSig]
		int SetOverlayImage(int iImage, int iOverlay);
		[PreserveSig]
		int Replace(int i, IntPtr hbmImage, IntPtr hbmMask);
		[PreserveSig]
		int AddMasked(IntPtr hbmImage, int crMask, ref int pi);
		[PreserveSig]
		int Draw(IntPtr pimldp);
		[PreserveSig]
		int Remove(int i);
		[PreserveSig]
		int GetIcon(int i, int flags, ref IntPtr picon);
	}
}
