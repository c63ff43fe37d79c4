/*
 * Turns fixed-layout binary records into typed gesture and key events. Each constructor reads its
 * fields from data, starting at offset, and procNorritroEvent passes the object to the matching
 * static handler in NorriTroEventProc. Each class's size constant is one byte more than the fields
 * its constructor reads. For example, Pan reads 1+2+2+4+4 = 13 bytes and declares 14, and Swipe
 * reads 2 and declares 3.
 */
using System;
using EventType = NorriTro.NorriTroEvent;

namespace NorriTro
{
    public class NorriTroEventPan : NorriTroEvent
    {
        public const int size = 14;
        public int numFinger;
        public int translationX;
        public int translationY;
        public float velocityX;
        public float velocityY;

        public NorriTroEventPan(byte[] data, int offset) : base(EventType.Pan)
        {
            // The cast to SByte sign-extends, so a byte of 0xFF yields -1 rather than 255.
            numFinger = (SByte)data[offset + 0];
            // The fields are packed with no gaps: two 2-byte values at offsets 1 and 3, then two
            // 4-byte floats at 5 and 9.
            translationX = NorriTroEvent.getShort(data, offset + 1);
            translationY = NorriTroEvent.getShort(data, offset + 3);
            velocityX = NorriTroEvent.getFloat(data, offset + 5);
            velocityY = NorriTroEvent.getFloat(data, offset + 9);
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroPan(this);
        }

    };

    public class NorriTroEventPinch : NorriTroEvent
    {
        public const int size = 10;
        public byte state;
        public float scale;
        public float velocity;

        public NorriTroEventPinch(byte[] data, int offset) : base(EventType.Pinch)
        {
            // A one-byte state at offset 0 is kept unsigned and is followed by 4-byte floats at
            // offsets 1 and 5. Rotation reads the same layout.
            state = data[offset + 0];
            scale = NorriTroEvent.getFloat(data, offset + 1);
            velocity = NorriTroEvent.getFloat(data, offset + 5);
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroPinch(this);
        }
    };

    public class NorriTroEventSwipe : NorriTroEvent
    {
        public const int size = 3;
        public int numFinger;
        public int direction;

        public NorriTroEventSwipe(byte[] data, int offset) : base(EventType.Swipe)
        {
            // Unlike Pan and DownUp, this finger count is read unsigned, giving 0 to 255.
            numFinger = data[offset + 0];       //ジェスチャーで使った指の数
            direction = data[offset + 1];       //ジェスチャーの方向
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroSwipe(this);
        }
    }

    public class NorriTroEventRotation : NorriTroEvent
    {
        public const int size = 10;
        public byte state;
        public float rotation;
        public float velocity;

        public NorriTroEventRotation(byte[] data, int offset) : base(EventType.Rotation)
        {
            state = data[offset + 0];
            rotation = NorriTroEvent.getFloat(data, offset + 1);
            velocity = NorriTroEvent.getFloat(data, offset + 5);
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroRotation(this);
        }
    };

    public class NorriTroEventDownUp : NorriTroEvent
    {
        public const int size = 6;
        public int numFinger;
        public float delay;

        public NorriTroEventDownUp(byte[] data, int offset) : base(EventType.DownUp)
        {
            numFinger = (SByte)data[offset + 0];
            delay = NorriTroEvent.getFloat(data, offset + 1);
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroDownUp(this);
        }
    }

    public class NorriTroEventKeyUp : NorriTroEvent
    {
        public const int size = 2;
        public int keyIndex;

        public NorriTroEventKeyUp(byte[] data, int offset) : base(EventType.KeyUp)
        {
            // The key index is one unsigned byte, 0 to 255, and KeyDown reads the same layout.
            keyIndex = data[offset + 0];
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroKeyUp(this);
        }
    }

    public class NorriTroEventKeyDown : NorriTroEvent
    {
        public const int size = 2;
        public int keyIndex;

        public NorriTroEventKeyDown(byte[] data, int offset) : base(EventType.KeyDown)
        {
            keyIndex = data[offset + 0];
        }

        public override void procNorritroEvent()
        {
            NorriTroEventProc.procNorritroKeyDown(this);
        }
    }
}
