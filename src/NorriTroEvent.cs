/*
 * Decodes a byte stream of tagged input events, where each event starts with a one-byte tag and
 * the size constant of the matching class gives the event's total length in bytes. skipEventTag
 * steps over a given number of events without building them. createEventTag builds one event and
 * hands the subclass the offset just past the tag. Both move the caller's offset forward by those
 * sizes. getShort and getFloat read little-endian values from the payloads.
 */
using System;

namespace NorriTro
{
    public class NorriTroEvent
    {
        /// <summary>
        /// Button events are only the tag byte; because offset advances by each size to reach the
        /// next tag, every size constant spans the tag plus its payload.
        /// </summary>
        public const int size = 1;
        public const int LButtonUp = 0;
        public const int LButtonDown = 1;
        public const int RButtonUp = 2;
        public const int RButtonDown = 3;
        public const int MButtonUp = 4;
        public const int MButtonDown = 5;
        public const int Pan = 6;
        public const int Pinch = 7;
        public const int Swipe = 8;
        public const int Rotation = 9;
        public const int DownUp = 10;
		public const int KeyUp = 11;
		public const int KeyDown = 12;

        public int type;

        public NorriTroEvent(int type)
        {
            this.type = type;
        }

		/// <summary>
		/// Dispatches this event as a button event through NorriTroEventProc; subclasses can
		/// override it.
		/// </summary>
		public virtual void  procNorritroEvent()
		{
			NorriTroEventProc.procNorritroButton(this);
		}

		public static bool skipEventTag(byte[] data, ref int offset, int count)
		{
			// Works on a local copy, so the caller's offset is written back only after all count
			// events are recognized. An unknown tag or an exception leaves it unchanged. For
			// example, tags 1 then 6 with count 2 move it by 1 + NorriTroEventPan.size.
			int ofs=offset;
			try
			{
				for (int i=0; i<count; i++)
				{
					int tag = data[ofs];
					switch (tag)
					{
						case NorriTroEvent.LButtonUp :
						case NorriTroEvent.LButtonDown :
						case NorriTroEvent.RButtonUp :
						case NorriTroEvent.RButtonDown :
						case NorriTroEvent.MButtonUp :
						case NorriTroEvent.MButtonDown :
							ofs+=NorriTroEvent.size;
							break;
						case NorriTroEvent.Pan:
							ofs+=NorriTroEventPan.size;
							break;
						case NorriTroEvent.Pinch :
							ofs+=NorriTroEventPinch.size;
							break;
						case NorriTroEvent.Swipe :
							ofs+=NorriTroEventSwipe.size;
							break;
						case NorriTroEvent.Rotation :
							ofs+=NorriTroEventRotation.size;
							break;
						case NorriTroEvent.DownUp :
							ofs+=NorriTroEventDownUp.size;
							break;
						case NorriTroEvent.KeyUp:
							ofs+=NorriTroEventKeyUp.size;
							break;
						case NorriTroEvent.KeyDown:
							ofs+=NorriTroEventKeyDown.size;
							break;
						default :
							return false; // error
					}
				}
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
				return false;
			}
			offset = ofs;
			return true;		
		}

		public static NorriTroEvent createEventTag(byte[] data, ref int offset)
		{
			NorriTroEvent e = null;
			int size = 0;
			// Read outside the try, so an offset past the array end throws to the caller instead
			// of being caught.
			int tag = data[offset];
			try
			{
				switch (tag)
				{
					case NorriTroEvent.LButtonUp :
					case NorriTroEvent.LButtonDown :
					case NorriTroEvent.RButtonUp :
					case NorriTroEvent.RButtonDown :
					case NorriTroEvent.MButtonUp :
					case NorriTroEvent.MButtonDown :
						size = NorriTroEvent.size;
						// Each case builds the event only if the whole event fits in the buffer;
						// otherwise e stays null.
						if (data.Length >= offset + size)
						{
							e = new NorriTroEvent(tag);
						}
						break;
					case NorriTroEvent.Pan:
						size = NorriTroEventPan.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventPan(data, offset + 1);
						}
						break;
					case NorriTroEvent.Pinch :
						size = NorriTroEventPinch.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventPinch(data, offset + 1);
						}
						break;
					case NorriTroEvent.Swipe :
						size = NorriTroEventSwipe.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventSwipe(data, offset + 1);
						}
						break;
					case NorriTroEvent.Rotation :
						size = NorriTroEventRotation.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventRotation(data, offset + 1);
						}
						break;
					case NorriTroEvent.DownUp :
						size = NorriTroEventDownUp.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventDownUp(data, offset + 1);
						}
						break;
					case NorriTroEvent.KeyUp:
						size = NorriTroEventKeyUp.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventKeyUp(data, offset + 1);
						}
						break;
					case NorriTroEvent.KeyDown:
						size = NorriTroEventKeyDown.size;
						if (data.Length >= offset + size)
						{
							e = new NorriTroEventKeyDown(data, offset + 1);
						}
						break;
				}
				// Runs even when e is null from a short buffer, so offset still moves by the
				// event's size. An unknown tag leaves size 0, so offset stays put and null is
				// returned.
				offset+=size;
			}
			catch (Exception ex)
			{
				Console.Write(ex.Message);
			}
			return e;
		}

		public static short getShort(byte[] data, int offset)
		{
			// Little-endian signed 16-bit: bytes 0x34, 0x12 give 0x1234 (4660), and 0xFF, 0xFF
			// give -1 after the cast.
			return (short)(data[offset] | (data[offset+1] << 8));
		}

		public static float getFloat(byte[] data, int offset)
		{
            // BitConverter uses the machine's byte order, so on big-endian hosts the four bytes
            // are reversed first, and the stream is always read as little-endian.
            if (!BitConverter.IsLittleEndian)
			{
				byte[] f = new byte[4];
				f[0] = data[offset+3];
				f[1] = data[offset+2];
				f[2] = data[offset+1];
				f[3] = data[offset+0];
				return BitConverter.ToSingle(f, 0);
			}
			return BitConverter.ToSingle(data, offset);
		}

	}
}
