using System;
using System.Runtime.InteropServices;
using NorriTro;

namespace NMultiTouchController
{
    /// <summary>
    /// Two touch contacts around the pointer through Windows 8 touch injection. Their distance
    /// follows a pinch's scale, their angle a rotation and their place a pan; on older Windows
    /// nothing is sent.
    /// </summary>
    public class MultiTouchController
    {
        // distance between the two contacts at scale 1, in pixels
        private const double distance = 100;

        private const uint TOUCH_FEEDBACK_DEFAULT = 0x1;
        private const uint PT_TOUCH = 2;
        private const uint POINTER_FLAG_INRANGE = 0x00000002;
        private const uint POINTER_FLAG_INCONTACT = 0x00000004;
        private const uint POINTER_FLAG_DOWN = 0x00010000;
        private const uint POINTER_FLAG_UPDATE = 0x00020000;
        private const uint POINTER_FLAG_UP = 0x00040000;

        /// <summary>
        /// Sequential layout and this field order must follow the Win32 structure for marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct POINTER_INFO
        {
            public uint pointerType;
            public uint pointerId;
            public uint frameId;
            public uint pointerFlags;
            public IntPtr sourceDevice;
            public IntPtr hwndTarget;
            public POINT ptPixelLocation;
            public POINT ptHimetricLocation;
            public POINT ptPixelLocationRaw;
            public POINT ptHimetricLocationRaw;
            public uint dwTime;
            public uint historyCount;
            public int inputData;
            public uint dwKeyStates;
            public ulong performanceCount;
            public int buttonChangeType;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINTER_TOUCH_INFO
        {
            public POINTER_INFO pointerInfo;
            public uint touchFlags;
            public uint touchMask;
            public RECT rcContact;
            public RECT rcContactRaw;
            public uint orientation;
            public uint pressure;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool InitializeTouchInjection(uint maxCount, uint dwMode);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool InjectTouchInput(uint count, [In] POINTER_TOUCH_INFO[] contacts);

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out POINT lpPoint);

        private static bool initialized = false;
        private static bool active = false;
        private static POINT center;
        private static double scale = 1;
        private static double angle = 0;
        private static double offsetX = 0, offsetY = 0;
        /// <summary>
        /// Reused on every call; fields inject does not set stay zero.
        /// </summary>
        private static POINTER_TOUCH_INFO[] contacts = new POINTER_TOUCH_INFO[2];

        /// <summary>
        /// Puts both contacts down around the pointer, at scale 1 and angle 0, not moved.
        /// </summary>
        public static void begin()
        {
            if (active) return;
            try {
                if (!initialized) {
                    // Stays false on failure, so the next begin tries again and inject sends
                    // nothing meanwhile.
                    initialized = InitializeTouchInjection(2, TOUCH_FEEDBACK_DEFAULT);
                }
                // Before Windows 8 user32 has no touch injection entry point and the call throws,
                // leaving active false.
                GetCursorPos(out center);
            } catch (EntryPointNotFoundException) {
                return;
            }
            scale = 1;
            angle = 0;
            offsetX = offsetY = 0;
            // Active only if the down was accepted; otherwise every later set call retries begin.
            active = inject(POINTER_FLAG_DOWN | POINTER_FLAG_INRANGE | POINTER_FLAG_INCONTACT);
        }

        /// <summary>
        /// The scale since the gesture began.
        /// </summary>
        public static void setScale(double newScale)
        {
            // A no-op while active, so a set call without a begin starts the gesture itself.
            begin();
            scale = newScale;
            inject(POINTER_FLAG_UPDATE | POINTER_FLAG_INRANGE | POINTER_FLAG_INCONTACT);
        }

        /// <summary>
        /// The rotation in radians since the gesture began, clockwise.
        /// </summary>
        public static void setAngle(double newAngle)
        {
            begin();
            angle = newAngle;
            inject(POINTER_FLAG_UPDATE | POINTER_FLAG_INRANGE | POINTER_FLAG_INCONTACT);
        }

        /// <summary>
        /// Moves both contacts together by x and y pixels.
        /// </summary>
        public static void moveBy(double x, double y)
        {
            begin();
            offsetX += x;
            offsetY += y;
            inject(POINTER_FLAG_UPDATE | POINTER_FLAG_INRANGE | POINTER_FLAG_INCONTACT);
        }

        /// <summary>
        /// Lifts both contacts.
        /// </summary>
        public static void end()
        {
            if (!active) return;
            // Only the up flag; positions stay those of the last update, so the lift happens where
            // the contacts were.
            inject(POINTER_FLAG_UP);
            active = false;
        }

        private static bool inject(uint flags)
        {
            if (!initialized) return false;
            // Half the distance, scaled: at scale 1.5 the radius is 75 and the contacts are 150
            // pixels apart.
            double radius = distance / 2 * scale;
            for (int i = 0; i < contacts.Length; i++) {
                // The second contact sits opposite the first: at angle 0 they are at +50 and -50
                // pixels in x from the centre.
                double a = angle + Math.PI * i;
                contacts[i].pointerInfo.pointerType = PT_TOUCH;
                // Ids 0 and 1 must stay the same from down through up so each update moves the
                // same contact.
                contacts[i].pointerInfo.pointerId = (uint)i;
                contacts[i].pointerInfo.pointerFlags = flags;
                contacts[i].pointerInfo.ptPixelLocation.x = center.x + (int)Math.Round(offsetX + radius * Math.Cos(a));
                // Screen y grows downward, so a growing angle turns the pair clockwise.
                contacts[i].pointerInfo.ptPixelLocation.y = center.y + (int)Math.Round(offsetY + radius * Math.Sin(a));
            }
            return InjectTouchInput((uint)contacts.Length, contacts);
        }
    }
}
