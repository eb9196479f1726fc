using System;
using System.Collections;
using System.IO;
using System.Text;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.IO
{
    /// <summary>
    /// The file meta information of a Part 10 file: a 128-byte preamble, "DICM", and the group 0002
    /// elements, always in explicit VR little endian.
    /// </summary>
    public class FileMetaInfo : IEnumerable
    {
        private const int PreambleLength = 128;
        private static readonly byte[] Prefix = Encoding.ASCII.GetBytes("DICM");
        private const ushort TransferSyntaxUIDElement = 0x0010;

        private readonly DcmDataset _elements = new DcmDataset(MetaTransferSyntax);

        /// <summary>
        /// The meta header of a bare dataset: implicit VR little endian.
        /// </summary>
        public FileMetaInfo()
        {
            DcmTransferSyntax ts = DcmTransferSyntax.Default;
            _elements.Insert(new DataElement(Group, 0x0001, MetaTransferSyntax, new byte[] { 0x00, 0x01 }));
            _elements.Insert(new DataElement(Group, TransferSyntaxUIDElement, MetaTransferSyntax, new DcmStream(ts.Uid, VR.UI.PaddingValue).Bytes));
        }

        /// <summary>
        /// A copy: changes to it do not reach src.
        /// </summary>
        public FileMetaInfo(FileMetaInfo src)
        {
            _elements = new DcmDataset(src._elements);
        }

        /// <summary>
        /// Reads the meta header and leaves the stream at the first byte of the dataset. A stream
        /// without "DICM" after the preamble throws DcmDataFormatException.
        /// </summary>
        public FileMetaInfo(Stream input)
        {
            if (!IsDicomFile(input))
            {
                throw new DcmDataFormatException(ErrorCode.InvalidFile, "DICM");
            }
            input.Position += PreambleLength + Prefix.Length;

            DcmDictionary dic = DcmDictionary.Instance();
            while (input.Length - input.Position >= 2)
            {
                long position = input.Position;
                ushort group = DcmStream.GetUShort(input, DcmStream.eEndian.Little);
                input.Position = position;
                if (group != Group)
                {
                    break;
                }
                _elements.AddNew(DataElement.GetElement(input, dic, MetaTransferSyntax));
            }
        }

        public static ushort Group
        {
            get { return 0x0002; }
        }

        public static bool IsMetaInfoTag(DataElement element)
        {
            return element.Group == Group;
        }

        /// <summary>
        /// True when "DICM" follows the preamble; the stream keeps its position.
        /// </summary>
        public static bool IsDicomFile(Stream input)
        {
            long position = input.Position;
            try
            {
                if (input.Length - position < PreambleLength + Prefix.Length)
                {
                    return false;
                }
                input.Position = position + PreambleLength;
                byte[] prefix = DcmStream.GetBytes(input, Prefix.Length);
                return prefix.AsSpan().SequenceEqual(Prefix);
            }
            finally
            {
                input.Position = position;
            }
        }

        /// <summary>
        /// The transfer syntax (0002,0010) names, or null when it names none this library knows.
        /// </summary>
        public DcmTransferSyntax TransferSyntax
        {
            get
            {
                DataElement element = this[Group, TransferSyntaxUIDElement];
                if (element == null)
                {
                    return null;
                }
                return DcmTransferSyntax.GetInstance(element.GetString().Trim('\0', ' '));
            }
        }

        public DcmDataset Elements
        {
            get { return _elements; }
        }

        public DataElement this[ushort group, ushort element]
        {
            get { return _elements[group, element]; }
        }

        public void Insert(DataElement element)
        {
            _elements.Insert(element);
        }

        public void Remove(DataElement element)
        {
            _elements.Remove(element);
        }

        /// <summary>
        /// Writes the preamble, "DICM" and the group with its group length (0002,0000) recomputed.
        /// </summary>
        public void Write(Stream output)
        {
            if (this[Group, DcmDictionary.GroupLengthElement] == null)
            {
                _elements.Insert(new DataElement(Group, DcmDictionary.GroupLengthElement, MetaTransferSyntax, (uint)0));
            }
            _elements.UpdateGroupLength();

            output.Write(new byte[PreambleLength], 0, PreambleLength);
            output.Write(Prefix, 0, Prefix.Length);
            foreach (DataElement element in _elements)
            {
                element.Write(output, MetaTransferSyntax);
            }
        }

        public void Export(StreamWriter writer, int depth)
        {
            foreach (DataElement element in _elements)
            {
                element.Write(writer, MetaTransferSyntax, depth);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        private static DcmTransferSyntax MetaTransferSyntax
        {
            get { return DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRLittleEndian.UID); }
        }
    }
}
