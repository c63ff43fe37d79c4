/*
 * Mirrors the Win32 FILETIME layout: low then high 32-bit halves, in order.
 */
using System.Runtime.InteropServices;
namespace NorriTro {
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	public struct FILETIME {
		public int dwLowDateTime;
		public int dwHighDateTime;
	}
}
