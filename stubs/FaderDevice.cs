// Stand-in of the fader device that the volume processor talks to, written from the frames the
// module sends and reads; the device itself can't be had here.
using System;
using System.Linq;

namespace Stubs
{
    public class FaderDevice
    {
        // The 24 payload bytes in the order of the set frame: four shifts, four main levels and
        // four aux levels, two bytes each, low byte first. Every channel starts at 0 dB.
        readonly char[] payload = (new string('\0', 8) + string.Concat(Enumerable.Repeat("\u00FF\u007F", 8))).ToCharArray();

        // Gives the answer to a frame on TODEVICE, or null where none is due.
        public string Answer(string frame)
        {
            if (frame[0] == '\u0012')
            {
                frame.CopyTo(9, payload, 0, Math.Min(payload.Length, frame.Length - 9));
                return "2";
            }
            if (frame[0] == '\u0011') return "\u0011" + new string(payload);
            return null;
        }
    }
}
