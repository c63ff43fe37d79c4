/*
 * Native-layout image record: image and mask bitmap handles, two ignored ints, bounding RECT; keep
 * field order.
 */
using System;
using System.Runtime.InteropServices;

namespace NorriTro {
	[StructLayout(LayoutKind.Sequential)]
	public struct IMAGEINFO {
		public System.IntPtr hbmImage;
		public System.IntPtr hbmMask;
		public int Unused1;
		public int Unused2;
		public NorriTro.RECT rcImage;
	}
}
