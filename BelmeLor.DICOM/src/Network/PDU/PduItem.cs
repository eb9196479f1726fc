/*
 * Holds one DICOM PDU item: a one-byte type id and its value bytes. It is built either from a
 * caller's array or by parsing a stream laid out as id, one reserved byte, a four-byte big-endian
 * length and that many value bytes. Encoding back to bytes goes through
 * PduFragmentItem.GetItemBytes with the same endian and length width, so parsing and writing share
 * PDU_ENDIAN and BUFFER_LENGTH_SIZE. IsPduItem separately checks a type byte against the PDU type
 * ids.
 */
using BelmeLor.DICOM.IO;
using System;
using System.IO;

namespace BelmeLor.DICOM.Network.PDU
{
    public class PduItem
    {
        #region published
        public static readonly byte APPLICATION_ID = 0x10;
        public static readonly int BUFFER_LENGTH_SIZE = 4;
        public static readonly DcmStream.eEndian PDU_ENDIAN = DcmStream.eEndian.Big;

        private byte _id;
        public byte Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Zero when Buffer is null, so callers can size an item before a value is set.
        /// </summary>
        public int Length
        {
            get
            {
                if (Buffer == null) return 0;

                return Buffer.Length;
            }
        }

        private byte[] _buffer;
        public byte[] Buffer
        {
            get { return this._buffer; }
            set { this._buffer = value; }
        }

        public byte[] Bytes
        {
            get
            {
                return PduFragmentItem.GetItemBytes(PDU_ENDIAN, BUFFER_LENGTH_SIZE, Id, Buffer);
            }
        }
        #endregion

        #region constructor
        public PduItem(byte id, byte[] buffer)
        {
            Id = id;

            // Copies the caller's array so later changes to it do not alter this item; a null
            // buffer throws here.
            Buffer = new byte[buffer.Length];
            System.Buffer.BlockCopy(buffer, 0, Buffer, 0, buffer.Length);
        }

        public PduItem(Stream input)
        {
            Id = (byte)input.ReadByte();
            // The byte after the id is reserved and not kept.
            Common.SkipBytes(input, 1);

            int itemLength = DcmStream.GetInteger(input, PDU_ENDIAN, BUFFER_LENGTH_SIZE);
            Buffer = ReadItemBuffer(input, itemLength);
        }

        /// <summary>
        /// Negative lengths are rejected first. With a seekable stream, the declared length is
        /// checked against the bytes left and read into one array. Otherwise the value is pulled in
        /// 8192-byte chunks until the count is met, so a large length from the wire does not
        /// allocate before the data arrives; for example, 20000 is read as 8192, 8192 and 3616. An
        /// early end of stream raises EndOfStreamException.
        /// </summary>
        private static byte[] ReadItemBuffer(Stream input, int itemLength)
        {
            if (itemLength < 0)
                throw new InvalidDataException("PDU item length is invalid.");

            if (input.CanSeek)
            {
                if (itemLength > input.Length - input.Position)
                    throw new InvalidDataException("PDU item length exceeds the available data.");

                byte[] buffer = new byte[itemLength];
                input.Read(buffer, 0, itemLength);
                return buffer;
            }

            using (MemoryStream output = new MemoryStream())
            {
                byte[] chunk = new byte[8192];
                int remaining = itemLength;
                while (remaining > 0)
                {
                    int read = input.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                    if (read <= 0) throw new EndOfStreamException();
                    output.Write(chunk, 0, read);
                    remaining -= read;
                }
                return output.ToArray();
            }
        }
        #endregion

        #region descriptive function
        /// <summary>
        /// True when id equals the TypeID of one of the seven PDU classes listed.
        /// </summary>
        public static bool IsPduItem(byte id)
        {
            return (
                id == AAbort.TypeID ||
                id == AAssociateAC.TypeID ||
                id == AAssociateRJ.TypeID ||
                id == AReleaseRP.TypeID ||
                id == AReleaseRQ.TypeID ||
                id == AAssociateRQ.TypeID ||
                id == PDataTF.TypeID);
        }
        #endregion
    }
}
