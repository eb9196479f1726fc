/*
 * Models one PDV fragment: a message control header byte followed by the fragment's command or
 * data set bytes. It is built from a header and payload to send, or read from a stream given a
 * fragment length that counts the header byte. Bytes writes the header back in front of the
 * values. The header's lowest bit marks a command fragment and the next bit the last fragment,
 * read through IsCommnad and IsLast.
 */
using System;
using System.IO;
using System.Text;

namespace BelmeLor.DICOM.Network.PDU
{
    public class PdvFragment
    {
        public enum HeaderControlTyte : byte
        {
            Cmd = 0x01,
            Data = 0x00,
        }

        public enum HeaderControlSeq : byte
        {
            Last = 0x02,
            NotLast = 0x00,
        }

        private byte _header;
        public byte Header
        {
            get { return _header; }
        }

        private void SetHeader(byte header) { _header = header; }

        private byte[] _values;
        public byte[] Values
        {
            get { return this._values; }
        }

        private void SetValues(byte[] values) { this._values = values; }
        /// <summary>
        /// Tests bit 0x01 of the header: headers 0x01 or 0x03 mean command, 0x00 or 0x02 mean data
        /// set.
        /// </summary>
        public bool IsCommnad
        {
            get
            {
                byte b = (byte)HeaderControlTyte.Cmd;

                return (Header & b) == b;
            }
        }
        /// <summary>
        /// Tests bit 0x02: a header of 0x03 is the last command fragment, while 0x01 means more
        /// command fragments follow.
        /// </summary>
        public bool IsLast
        {
            get
            {
                byte b = (byte)HeaderControlSeq.Last;

                return (Header & b) == b;
            }
        }

        public int ValueLength
        {
            get
            {
                if (Values != null) return Values.Length;

                return 0;
            }
        }

        /// <summary>
        /// Header byte then values, so the length is ValueLength + 1; for example, 10 value bytes
        /// give 11.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                byte[] bytes = new byte[Values.Length + 1];
                bytes[0] = Header;
                System.Buffer.BlockCopy(Values, 0, bytes, 1, Values.Length);

                return bytes;
            }
        }

        public PdvFragment(byte header, byte[] payload)
        {
            this.SetHeader(header);
            // Copies the payload so the fragment owns its values apart from the caller's array.
            this.SetValues(new byte[payload.Length]);
            System.Buffer.BlockCopy(payload, 0, this.Values, 0, payload.Length);
        }

        /// <summary>
        /// create from Response stream.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="len"></param>
        public PdvFragment(Stream input, uint len)
        {
            // len counts the header byte; without this check, len - 1 on a uint of zero would wrap
            // to 4294967295.
            if (len == 0)
                throw new InvalidDataException("PDV fragment length must include the header byte.");

            this.SetHeader((byte)input.ReadByte());

            this.SetValues(ReadValues(input, len - 1));
        }

        private static byte[] ReadValues(Stream input, long count)
        {
            if (input.CanSeek)
            {
                if (count > input.Length - input.Position)
                    throw new InvalidDataException("PDV fragment length exceeds the available data.");

                byte[] values = new byte[count];
                input.Read(values, 0, values.Length);
                return values;
            }

            // The result must fit in a single byte array, so counts beyond int.MaxValue are
            // refused before reading.
            if (count > int.MaxValue)
                throw new InvalidDataException("PDV fragment length is invalid.");

            using (MemoryStream output = new MemoryStream())
            {
                byte[] chunk = new byte[8192];
                long remaining = count;
                while (remaining > 0)
                {
                    int read = input.Read(chunk, 0, (int)Math.Min(chunk.Length, remaining));
                    if (read <= 0) throw new EndOfStreamException();
                    output.Write(chunk, 0, read);
                    remaining -= read;
                }
                return output.ToArray();
            }
        }


        public string Dump()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(string.Format(T.E(482510400), IsCommnad));
            builder.AppendLine(string.Format(T.E(482510379), IsLast));

            // Prints the encoded size, which includes the header byte.
            builder.AppendLine(string.Format(T.E(482510391), Bytes.Length));

            return builder.ToString();
        }
    }
}
