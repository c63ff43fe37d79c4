/*
 * Tap setting: the chosen ComboItem, plus a toggleLock flag, the only writable member.
 */
namespace NorriTro {
	public interface TapInfo {
		ComboItem selectedItem { get; }
		bool toggleLock { get; set; }
	}
}
