using System.Runtime.InteropServices;
using System.Text;

namespace NorriTro {
	/// <summary>
	/// The ANSI shell link (IShellLinkA). Only GetPath, its first method, is declared; the
	/// methods after it are never called.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("000214EE-0000-0000-C000-000000000046")]
	public interface IShellLink {
		void GetPath([Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder pszFile, int cchMaxPath, ref WIN32_FIND_DATAA pfd, int fFlags);
	}
}
