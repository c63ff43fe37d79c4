/*
 * Pan setting: an int type, one MoveInfo, and a TapInfo picked by direction.
 */
namespace NorriTro {
	public interface PanInfo {
		MoveInfo getMoveInfo();
		TapInfo getTapInfo(int direction);
		int type { get; }
	}
}
