/*
 * Converts between pairs of 16-bit Modbus registers and 32-bit values, with the first register
 * holding the high word. ToBytes and EncodeFloat swap the words in opposite directions, so
 * DecodeFloat(EncodeFloat(x)) gives x back. Byte order inside each word follows BitConverter's
 * host order.
 */
using System;
using Modbus.Utility;

namespace BrilaRex.Domain.Modules
{
    public class ModbusUtilities
    {
        public static uint DecodeDWord(ushort[] input)
        {
            // Example: on a little-endian host, registers {0x0001, 0x0002} decode to 0x00010002.
            return BitConverter.ToUInt32(ToBytes(input), 0);
        }

        private static byte[] ToBytes(ushort[] input)
        {
            var upper = BitConverter.GetBytes(input[1]);
            var lower = BitConverter.GetBytes(input[0]);
            var result = new byte[4];
            Buffer.BlockCopy(upper, 0, result, 0, 2);
            Buffer.BlockCopy(lower, 0, result, 2, 2);
            return result;
        }

        public static float DecodeFloat(ushort[] input)
        {
            return BitConverter.ToSingle(ToBytes(input), 0);
        }

        /// <summary>
        /// Encodes a floating point value as PACSystems floating point value for big endian word register
        /// order (i.e. for the Voegtlin devices).
        /// </summary>
        public static ushort[] EncodeFloat(float value)
        {
            var bytes = BitConverter.GetBytes(value);
            var pacsystemsFormat = new ushort[2];
            // BlockCopy offsets count bytes. Offset 2 is the second register, so the low half of
            // the float goes to register 1 and the high half to register 0.
            Buffer.BlockCopy(bytes, 0, pacsystemsFormat, 2, 2);
            Buffer.BlockCopy(bytes, 2, pacsystemsFormat, 0, 2);
            return pacsystemsFormat;
        }
    }
}
