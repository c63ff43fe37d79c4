/*
 * Read-only type and key pair; SettingValue hands one out for pinch and rotation.
 */
namespace NorriTro {
	public interface MoveInfo {
		int type { get; }
		int key { get; }
	}
}
