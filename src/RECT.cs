/*
 * Native rectangle edges, ordered left, top, right, bottom; order matters for interop.
 */
using System.Runtime.InteropServices;

namespace NorriTro {
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT {
		public int left;
		public int top;
		public int right;
		public int bottom;
	}
}
