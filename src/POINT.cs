/*
 * Sequential int x, y pair matching the native POINT layout for interop.
 */
using System.Runtime.InteropServices;

namespace NorriTro {
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT {
		public int x;
		public int y;
	}
}
