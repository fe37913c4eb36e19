/*
 * Converts integer and floating-point values between the host's byte order and a fixed big- or
 * little-endian order for network data. Each public overload checks BitConverter.IsLittleEndian
 * and either returns the value unchanged or passes it to the matching private swapByteOrder.
 * Integers are swapped with shifts and masks, while double and float are swapped by reversing
 * their BitConverter byte arrays. A swap is its own inverse, so the same call serves both encoding
 * and decoding.
 */
using System;

namespace GameFramework.Network
{
	public class Converter
	{
		private static int swapByteOrder(int value)
		{
			// Casting to uint makes the right shifts fill with zeros; each term moves one byte, so
			// 0x11223344 becomes 0x44332211.
			return (int)((((uint)value) >> 24) & 0xFF) | (int)((((uint)value) >> 8) &
				0xFF00) | (int)((((uint)value) << 8) & 0xFF0000) | (int)((((uint)value) << 24) & 0xFF000000);
		}

		private static long swapByteOrder(long value)
		{
			return (long)((((ulong)value) >> 56) & 0xFF) | (long)((((ulong)value) >> 40) & 0xFF00) |
				 (long)((((ulong)value) >> 24) & 0xFF0000) | (long)((((ulong)value) >> 8) & 0xFF000000) |
				 (long)((((ulong)value) << 8) & 0xFF00000000) | (long)((((ulong)value) << 24) & 0xFF0000000000) |
				 (long)((((ulong)value) << 40) & 0xFF000000000000) | (long)((((ulong)value) << 56) & 0xFF00000000000000);
		}

		private static ushort swapByteOrder(ushort value)
		{
			// The operand is promoted to int, so the 0xFF00 mask drops bits shifted above 16
			// before the cast back; 0x1234 becomes 0x3412.
			return (ushort)((value >> 8) & 0xFF | ((value << 8) & 0xFF00));
		}

		private static uint swapByteOrder(uint value)
		{
			return (uint)((value >> 24) & 0xFF | ((value >> 8) & 0xFF00) |
				 ((value << 8) & 0xFF0000) | ((value << 24) & 0xFF000000));
		}

		private static double swapByteOrder(double value)
		{
			byte[] data = BitConverter.GetBytes(value);
			// Reversing every byte of the IEEE 754 representation flips its order without changing
			// any bit.
			Array.Reverse(data, 0, data.Length);
			return BitConverter.ToDouble(data, 0);
		}

		private static float swapByteOrder(float value)
		{
			byte[] data = BitConverter.GetBytes(value);
			Array.Reverse(data, 0, data.Length);
			return BitConverter.ToSingle(data, 0);
		}

		public static int GetBigEndian(int value)
		{
			return BitConverter.IsLittleEndian ? swapByteOrder(value) : value;
		}

		public static ushort GetBigEndian(ushort value)
		{
			return BitConverter.IsLittleEndian ? swapByteOrder(value) : value;
		}

		public static uint GetBigEndian(uint value)
		{
			return BitConverter.IsLittleEndian ? swapByteOrder(value) : value;
		}

		public static long GetBigEndian(long value)
		{
			return BitConverter.IsLittleEndian ? swapByteOrder(value) : value;
		}

		public static double GetBigEndian(double value)
		{
			return BitConverter.IsLittleEndian ? swapByteOrder(value) : value;
		}

		public static float GetBigEndian(float value)
		{
			return BitConverter.IsLittleEndian ? swapByteOrder(value) : value;
		}

		public static int GetLittleEndian(int value)
		{
			return BitConverter.IsLittleEndian ? value : swapByteOrder(value);
		}

		public static uint GetLittleEndian(uint value)
		{
			return BitConverter.IsLittleEndian ? value : swapByteOrder(value);
		}

		public static ushort GetLittleEndian(ushort value)
		{
			return BitConverter.IsLittleEndian ? value : swapByteOrder(value);
		}

		public static double GetLittleEndian(double value)
		{
			return BitConverter.IsLittleEndian ? value : swapByteOrder(value);
		}
	}
}
