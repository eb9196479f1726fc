/*
 * Encodes and decodes a generic PDU sub-item: a type byte, one reserved byte, a two-byte length in
 * the given endianness, then the value. AAssociateRQ and the presentation-context classes read
 * each sub-item with the stream constructor and write them with the static GetItemBytes overloads.
 * Every GetItemBytes overload ends in the byte-array version.
 */
using System;
using System.Text;

using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.Common;

namespace BelmeLor.DICOM.Network.PDU
{
	public class PduFragmentItem
	{
		public static readonly int BUFFER_LENGTH_SIZE = 2;

		private byte id;
		private byte[] buffer;
		private DcmStream.eEndian endian;

		public PduFragmentItem(DcmStream.eEndian endian, byte id, byte[] buffer)
		{
			this.SetEndian(endian);
			this.Id = id;
			this.Buffer = new byte[buffer.Length];
			// Copies the caller's array, so later changes to it do not alter the item.
			System.Buffer.BlockCopy(buffer, 0, this.Buffer, 0, buffer.Length);
		}

		public PduFragmentItem(DcmStream.eEndian endian, System.IO.Stream input)
		{
			this.SetEndian(endian);
			this.Id = (byte)input.ReadByte();
			Common.SkipBytes(input, 1);
			// The length field is 16 bits; a zero length gives an empty buffer, and StringValue
			// then returns an empty string.
			int length = DcmStream.GetInteger(input, this.Endian, PduFragmentItem.BUFFER_LENGTH_SIZE);
			this.Buffer = new byte[length];
			input.Read(this.Buffer, 0, this.Length);
		}

		public PduFragmentItem(DcmStream.eEndian endian, byte id, string value)
		{
			this.SetEndian(endian);
			this.Id = id;
			// ASCII encoding turns any character above 127 into '?'.
			this.Buffer = Encoding.ASCII.GetBytes(value);
		}

		public byte Id
		{
			get { return this.id; }
			set { this.id = value; }
		}
		public int Length
		{
			get { return (this.Buffer == null) ? 0 : this.Buffer.Length; }
		}
		public byte[] Buffer
		{
			get { return this.buffer; }
			set { this.buffer = value; }
		}
		public string StringValue
		{
			get { return (this.Buffer == null) ? null : Encoding.ASCII.GetString(Buffer); }
		}
		public byte[] Bytes
		{
			get { return ItemEncoder.Encode(this.Endian, PduFragmentItem.BUFFER_LENGTH_SIZE, this.Id, this.Buffer); }
		}
		public DcmStream.eEndian Endian
		{
			get { return this.endian; }
		}

		private void SetEndian(DcmStream.eEndian value)
		{
			this.endian = value;
		}

		/// <summary>
		/// Serialises the number through a DcmStream of the same endianness before wrapping it as
		/// the item value.
		/// </summary>
		public static byte[] GetItemBytes(DcmStream.eEndian endian, byte type, uint value)
		{
			DcmStream stream = new DcmStream(endian);
			stream.Add(value);
			return PduFragmentItem.GetItemBytes(endian, type, stream);
		}

		public static byte[] GetItemBytes(DcmStream.eEndian endian, byte type, string v)
		{
			return PduFragmentItem.GetItemBytes(endian, type, Encoding.ASCII.GetBytes(v));
		}

		public static byte[] GetItemBytes(DcmStream.eEndian endian, byte type, DcmStream stream)
		{
			return PduFragmentItem.GetItemBytes(endian, type, stream.Bytes);
		}

		public static byte[] GetItemBytes(DcmStream.eEndian endian, byte type, byte[] bytes)
		{
			PduFragmentItem item = new PduFragmentItem(endian, type, bytes);
			return item.Bytes;
		}
	}
}
