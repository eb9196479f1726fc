using System.IO;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// One item of a sequence (FFFE,E000) with its elements, or one fragment of encapsulated pixel
    /// data with its bytes. Size is the item length, -1 when undefined (closed by FFFE,E00D).
    /// </summary>
    public class SequenceItem
    {
        private const ushort ItemGroup = 0xFFFE;
        private const ushort ItemElement = 0xE000;
        private const ushort ItemDelimitation = 0xE00D;
        private const ushort SequenceDelimitation = 0xE0DD;
        private const int HeaderLength = 8;

        private ushort _group = ItemGroup;
        private ushort _element = ItemElement;
        private int _size = DcmDictionary.UndefinedLength;
        private long _tagOffset;
        private DcmDataset _elements = new DcmDataset();
        private byte[] _values;

        /// <summary>
        /// A new empty item of undefined length.
        /// </summary>
        public SequenceItem(DcmTransferSyntax transferSyntax)
        {
            _elements.TransferSyntax = transferSyntax;
        }

        /// <summary>
        /// A copy: the elements and bytes are copied, so changes to it do not reach src.
        /// </summary>
        public SequenceItem(SequenceItem src)
        {
            _group = src._group;
            _element = src._element;
            _size = src._size;
            _tagOffset = src._tagOffset;
            _elements = new DcmDataset(src._elements);
            _values = (byte[])src._values?.Clone();
        }

        /// <summary>
        /// Reads the item header (tag and 4-byte length); position is the offset of the tag.
        /// </summary>
        public SequenceItem(Stream input, DcmStream.eEndian endian, long position)
        {
            _tagOffset = position;
            _group = DcmStream.GetUShort(input, endian);
            _element = DcmStream.GetUShort(input, endian);
            _size = DcmStream.GetInteger(input, endian);
        }

        public ushort Group
        {
            get { return _group; }
        }

        public ushort Element
        {
            get { return _element; }
        }

        public int Size
        {
            get { return _size; }
        }

        /// <summary>
        /// Byte offset of the item tag in the stream it was read from.
        /// </summary>
        public long TagOffset
        {
            get { return _tagOffset; }
        }

        public DcmDataset Elements
        {
            get { return _elements; }
        }

        /// <summary>
        /// The bytes of a pixel data fragment.
        /// </summary>
        public byte[] Values
        {
            get { return _values; }
            set { _values = value; }
        }

        public DataElement this[ushort group, ushort element]
        {
            get { return _elements[group, element]; }
        }

        public static int SeqDelimitationLen
        {
            get { return 0; }
        }

        public static int GetDelimitationLength()
        {
            return HeaderLength;
        }

        /// <summary>
        /// Item or sequence delimitation item (FFFE,E00D / FFFE,E0DD).
        /// </summary>
        public static bool IsSeqDelimitation(ushort group, ushort element)
        {
            return IsEndOfSeqItem(group, element) || IsEndOfSeqElement(group, element);
        }

        public static bool IsEndOfSeqElement(ushort group, ushort element)
        {
            return group == ItemGroup && element == SequenceDelimitation;
        }

        public static bool IsEndOfSeqItem(ushort group, ushort element)
        {
            return group == ItemGroup && element == ItemDelimitation;
        }

        public void Add(DataElement element)
        {
            _elements.AddNew(element);
        }

        public void InsertElement(DataElement element, DcmTransferSyntax transferSyntax)
        {
            _elements.TransferSyntax = transferSyntax;
            _elements.Insert(element);
        }

        /// <summary>
        /// Bytes the item takes in a stream: header, content, and the item delimiter when the
        /// length is undefined.
        /// </summary>
        public int GetElementLength(DcmTransferSyntax transferSyntax)
        {
            if (_size != DcmDictionary.UndefinedLength)
            {
                return HeaderLength + _size;
            }
            return HeaderLength + GetContentLength(transferSyntax) + HeaderLength;
        }

        /// <summary>
        /// Gives the item the defined length of its present content.
        /// </summary>
        public void UpdateBufferSize(DcmTransferSyntax transferSyntax)
        {
            _size = GetContentLength(transferSyntax);
        }

        public void Write(Stream output, DcmTransferSyntax transferSyntax)
        {
            WriteHeader(output, transferSyntax.Endian, _group, _element, _size);
            if (_values != null)
            {
                output.Write(_values, 0, _values.Length);
            }
            else
            {
                foreach (DataElement element in _elements)
                {
                    element.Write(output, transferSyntax);
                }
            }
            if (_size == DcmDictionary.UndefinedLength)
            {
                WriteHeader(output, transferSyntax.Endian, ItemGroup, ItemDelimitation, 0);
            }
        }

        public void Write(StreamWriter writer, DcmTransferSyntax transferSyntax, int depth)
        {
            string line = string.Format("({0:X4},{1:X4}) [{2}]", _group, _element, _size);
            if (depth != -1)
            {
                line = new string('>', depth) + line;
            }
            writer.WriteLine(line);
            foreach (DataElement element in _elements)
            {
                element.Write(writer, transferSyntax, depth);
            }
        }

        public static void WriteEndOfSeqElement(Stream output, DcmTransferSyntax transferSyntax, int length)
        {
            WriteHeader(output, transferSyntax.Endian, ItemGroup, SequenceDelimitation, length);
        }

        private int GetContentLength(DcmTransferSyntax transferSyntax)
        {
            if (_values != null)
            {
                return _values.Length;
            }
            int length = 0;
            foreach (DataElement element in _elements)
            {
                length += element.GetElementLength(transferSyntax);
            }
            return length;
        }

        private static void WriteHeader(Stream output, DcmStream.eEndian endian, ushort group, ushort element, int length)
        {
            DcmStream header = new DcmStream(endian);
            header.Add(group);
            header.Add(element);
            header.Add((uint)length);
            output.Write(header.Bytes, 0, header.Length);
        }
    }
}
