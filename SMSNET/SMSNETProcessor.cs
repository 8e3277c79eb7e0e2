/*
 * Converts between a 16-bit level with a power-of-two shift and a dB value in tenths, where 32767
 * unshifted is 0 dB.
 */
using System;
using System.Text;
using System.Net.Sockets;
namespace SMSNET
{
	public class SMSNETProcessor
	{
		public SMSNETProcessor ()
		{
		}

		public short GetdB(ushort volume, ushort shift)
		{
			Double linear;
			Double dB;
			short sdB;

			linear = volume;
			// A volume of 0 gives negative infinity, which the next check maps to -900.
			dB = 20 * Math.Log10((linear / 32767 ) * Math.Pow(2, shift));
			if (dB < -90) return -900;
			if (dB > 20) return 200;
			// Rounds to the nearest 0.5 dB and stores tenths, e.g. 32767 with shift 1 gives 6.02,
			// then 60.
			sdB = Convert.ToInt16((Math.Round(dB / 0.5) * 0.5) * 10);
			if (sdB < -900) return -900;
			if (sdB > 200) return 200;
			return sdB;
		}
		public String SetdB(short dB)
		{
			String result = "";
			ushort shift = 0;

			Double exponent = (double) dB / 10 / 20;
			UInt32 level = Convert.ToUInt32(Math.Pow(10, exponent) * 32767);
			if ((dB >= -900) && (dB <= 0)) shift = 0;
			if ((dB > 0) && (dB <= 55)) shift = 1;
			if ((dB > 55) && (dB <= 90)) shift = 2;
			if ((dB > 90) && (dB <= 150)) shift = 3;
			if ((dB > 150) && (dB <= 200)) shift = 4;
			// For 60, level is about 65379, and one shift gives 32689, which fits a ushort.
			UInt32 shiftedLevel = level >> shift;
			byte[] levelBytes = BitConverter.GetBytes(Convert.ToUInt16(shiftedLevel));
			foreach (Byte c in levelBytes)
			{
				// Each byte becomes one char, in the machine's byte order.
				result += Convert.ToChar(c);
			}
			return result;
		}
	}
}
