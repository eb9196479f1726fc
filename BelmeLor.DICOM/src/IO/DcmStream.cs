using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace BelmeLor.DICOM.IO
{
    /// <summary>
    /// A byte buffer with an endianness (the value field of an element, or bytes being built),
    /// and readers that take numbers from a stream in a given byte order.
    /// </summary>
    public class DcmStream
    {
        public enum eEndian
        {
            Little,
            Big,
        }

        /// <summary>
        /// The bytes, already in the order of _endian.
        /// </summary>
        private byte[] _bytes = Array.Empty<byte>();
        private eEndian _endian;

        /// <summary>
        /// An empty buffer; Add appends values in the given byte order.
        /// </summary>
        public DcmStream(eEndian endian)
        {
            _endian = endian;
        }

        /// <summary>
        /// One 16-bit number; GetBytes gives it in the order asked for.
        /// </summary>
        public DcmStream(ushort value)
        {
            _endian = eEndian.Little;
            Add(value);
        }

        /// <summary>
        /// One 32-bit number; GetBytes gives it in the order asked for.
        /// </summary>
        public DcmStream(int value)
        {
            _endian = eEndian.Little;
            Add((uint)value);
        }

        /// <summary>
        /// Value bytes already in the given order; an odd length is padded to even with padding.
        /// </summary>
        public DcmStream(byte[] bytes, eEndian endian, byte padding)
        {
            _endian = endian;
            _bytes = Pad(bytes, padding);
        }

        /// <summary>
        /// The ASCII bytes of text, padded to even length with padding.
        /// </summary>
        public DcmStream(string value, byte padding)
        {
            _endian = eEndian.Little;
            _bytes = Pad(Encoding.ASCII.GetBytes(value ?? string.Empty), padding);
        }

        public byte[] Bytes
        {
            get { return _bytes; }
        }

        public int Length
        {
            get { return _bytes.Length; }
        }

        public void Add(byte value)
        {
            Add(new byte[] { value });
        }

        public void Add(ushort value)
        {
            byte[] bytes = new byte[2];
            if (_endian == eEndian.Little)
            {
                BinaryPrimitives.WriteUInt16LittleEndian(bytes, value);
            }
            else
            {
                BinaryPrimitives.WriteUInt16BigEndian(bytes, value);
            }
            Add(bytes);
        }

        public void Add(uint value)
        {
            byte[] bytes = new byte[4];
            if (_endian == eEndian.Little)
            {
                BinaryPrimitives.WriteUInt32LittleEndian(bytes, value);
            }
            else
            {
                BinaryPrimitives.WriteUInt32BigEndian(bytes, value);
            }
            Add(bytes);
        }

        public void Add(byte[] value)
        {
            byte[] joined = new byte[_bytes.Length + value.Length];
            Buffer.BlockCopy(_bytes, 0, joined, 0, _bytes.Length);
            Buffer.BlockCopy(value, 0, joined, _bytes.Length, value.Length);
            _bytes = joined;
        }

        /// <summary>
        /// The bytes in the given order: a number held here is turned around when the orders differ.
        /// </summary>
        public byte[] GetBytes(eEndian endian)
        {
            byte[] bytes = (byte[])_bytes.Clone();
            if (endian != _endian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        public uint ToUintValue()
        {
            return ToUintValues()[0];
        }

        public uint[] ToUintValues()
        {
            return Decode(4, (s) => IsLittle ? BinaryPrimitives.ReadUInt32LittleEndian(s) : BinaryPrimitives.ReadUInt32BigEndian(s));
        }

        public short ToShortValue()
        {
            return ToShortValues()[0];
        }

        public short[] ToShortValues()
        {
            return Decode(2, (s) => IsLittle ? BinaryPrimitives.ReadInt16LittleEndian(s) : BinaryPrimitives.ReadInt16BigEndian(s));
        }

        public ushort ToUShortValue()
        {
            return ToUShortValues()[0];
        }

        public ushort[] ToUShortValues()
        {
            return Decode(2, (s) => IsLittle ? BinaryPrimitives.ReadUInt16LittleEndian(s) : BinaryPrimitives.ReadUInt16BigEndian(s));
        }

        public int ToIntValue()
        {
            return ToIntValues()[0];
        }

        public int[] ToIntValues()
        {
            return Decode(4, (s) => IsLittle ? BinaryPrimitives.ReadInt32LittleEndian(s) : BinaryPrimitives.ReadInt32BigEndian(s));
        }

        public float ToFloatValue()
        {
            return ToFloatValues()[0];
        }

        public float[] ToFloatValues()
        {
            return Decode(4, (s) => IsLittle ? BinaryPrimitives.ReadSingleLittleEndian(s) : BinaryPrimitives.ReadSingleBigEndian(s));
        }

        public double ToDoubleValue()
        {
            return ToDoubleValues()[0];
        }

        public double[] ToDoubleValues()
        {
            return Decode(8, (s) => IsLittle ? BinaryPrimitives.ReadDoubleLittleEndian(s) : BinaryPrimitives.ReadDoubleBigEndian(s));
        }

        /// <summary>
        /// The bytes as Latin-1 text, one character a byte; callers trim padding themselves.
        /// </summary>
        public string ToStringValue()
        {
            return Encoding.Latin1.GetString(_bytes);
        }

        public static eEndian LocalMachineEndian()
        {
            return BitConverter.IsLittleEndian ? eEndian.Little : eEndian.Big;
        }

        public static ushort GetUShort(Stream input, eEndian endian)
        {
            byte[] bytes = GetBytes(input, 2);
            return endian == eEndian.Little ? BinaryPrimitives.ReadUInt16LittleEndian(bytes) : BinaryPrimitives.ReadUInt16BigEndian(bytes);
        }

        /// <summary>
        /// Four bytes as a signed number, so the undefined length FFFFFFFF comes out as -1.
        /// </summary>
        public static int GetInteger(Stream input, eEndian endian)
        {
            byte[] bytes = GetBytes(input, 4);
            return endian == eEndian.Little ? BinaryPrimitives.ReadInt32LittleEndian(bytes) : BinaryPrimitives.ReadInt32BigEndian(bytes);
        }

        /// <summary>
        /// A length field of 2 bytes (read unsigned) or 4 bytes.
        /// </summary>
        public static int GetValueLength(Stream input, eEndian endian, int fieldLength)
        {
            if (fieldLength == 2)
            {
                return GetUShort(input, endian);
            }
            return GetInteger(input, endian);
        }

        /// <summary>
        /// Reads count bytes; a stream that ends before them throws EndOfStreamException.
        /// </summary>
        public static byte[] GetBytes(Stream input, int count)
        {
            byte[] bytes = new byte[count];
            input.ReadExactly(bytes, 0, count);
            return bytes;
        }

        private bool IsLittle
        {
            get { return _endian == eEndian.Little; }
        }

        private T[] Decode<T>(int size, Func<byte[], T> read)
        {
            T[] values = new T[_bytes.Length / size];
            byte[] one = new byte[size];
            for (int i = 0; i < values.Length; i++)
            {
                Buffer.BlockCopy(_bytes, i * size, one, 0, size);
                values[i] = read(one);
            }
            return values;
        }

        private static byte[] Pad(byte[] bytes, byte padding)
        {
            if (bytes.Length % 2 == 0)
            {
                return bytes;
            }
            byte[] padded = new byte[bytes.Length + 1];
            Buffer.BlockCopy(bytes, 0, padded, 0, bytes.Length);
            padded[bytes.Length] = padding;
            return padded;
        }
    }
}
