/*
 * Read-only view of gesture settings: pan and tap entries looked up by number, one pinch and one
 * rotation entry, two cursor speeds, five per-gesture ranges, and reverse flags for pan, pinch and
 * rotation.
 */
namespace NorriTro
{
    public interface SettingValue
    {
        PanInfo getPanInfo(int num);
        TapInfo getTapInfo(int num);
        MoveInfo getPinchInfo();
        MoveInfo getRotationInfo();

        double cursorSpeed1 { get; }
        double cursorSpeed2 { get; }
        double tapRange { get; }
        double swipeRange { get; }
        double panRange { get; }
        double pinchRange { get; }
        double rotationRange { get; }
        bool bPanReverse { get; }
        bool bPinchReverse { get; }
        bool bRotateReverse { get; }
    }
}
