/*
 * Keeps a fixed table of DICOM transfer syntaxes, each pairing a DcmUID with its VR encoding, byte
 * order and data format. The static constructor fills the table once, keyed by UID string, and
 * GetInstance, Default and GetDefaultTransferSyntax return those shared instances instead of
 * building new ones. Equality and hashing go by the UID string, so two instances with the same UID
 * compare equal even when they are different objects. Outside code cannot create instances or
 * change their properties, because the constructors are private or internal and the setters are
 * private.
 */
using BelmeLor.DICOM.IO;
using System.Collections.Generic;
using System.Text;

namespace BelmeLor.DICOM.Data
{
    public class DcmTransferSyntax
    {
        /// <summary>
        /// Tells whether each element carries its VR in the stream (ExplicitVR) or not
        /// (ImplicitVR); only the ImplicitVRLittleEndian entry in the table uses ImplicitVR.
        /// </summary>
        public enum eSyntax
        {
            ImplicitVR,
            ExplicitVR,
        }

        /// <summary>
        /// The table gives None to the four uncompressed syntaxes and Encapsulated to every entry
        /// from MPEG2 onward.
        /// </summary>
        public enum eFormat
        {
            None,
            Encapsulated,
        }

        #region Static members

        /// <summary>
        /// Filled only by the static constructor, and no shown code changes it afterwards, so
        /// lookups hand out the same instance for a given UID on every call.
        /// </summary>
        private static Dictionary<string, DcmTransferSyntax> _mDictionary;

        /// <summary>
        /// The indexer assignment is used instead of Add, so if two entries shared a UID string the
        /// later one would replace the earlier one rather than throw.
        /// </summary>
        static DcmTransferSyntax()
        {
            _mDictionary = new Dictionary<string, DcmTransferSyntax>();
            // This entry backs both Default and GetDefaultTransferSyntax.
            _mDictionary[DcmUID.ImplicitVRLittleEndian.UID] = new DcmTransferSyntax(DcmUID.ImplicitVRLittleEndian, eSyntax.ImplicitVR, DcmStream.eEndian.Little, eFormat.None);
            _mDictionary[DcmUID.ExplicitVRLittleEndian.UID] = new DcmTransferSyntax(DcmUID.ExplicitVRLittleEndian, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.None);
            // The deflated syntax is stored with eFormat.None and explicit VR little endian, so
            // Format does not record that its stream is deflated.
            _mDictionary[DcmUID.DeflatedExplicitVRLittleEndian.UID] = new DcmTransferSyntax(DcmUID.DeflatedExplicitVRLittleEndian, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.None);
            // This is the only big-endian entry in the table.
            _mDictionary[DcmUID.ExplicitVRBigEndian.UID] = new DcmTransferSyntax(DcmUID.ExplicitVRBigEndian, eSyntax.ExplicitVR, DcmStream.eEndian.Big, eFormat.None);
            // From here to the end, every entry is explicit VR, little endian and Encapsulated.
            _mDictionary[DcmUID.MPEG2MainProfileMainLevel.UID] = new DcmTransferSyntax(DcmUID.MPEG2MainProfileMainLevel, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGBaselineProcess1.UID] = new DcmTransferSyntax(DcmUID.JPEGBaselineProcess1, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGExtendedProcess2_4.UID] = new DcmTransferSyntax(DcmUID.JPEGExtendedProcess2_4, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGExtendedProcess3_5.UID] = new DcmTransferSyntax(DcmUID.JPEGExtendedProcess3_5, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGSpectralSelectionNonHierarchicalProcess6_8.UID] = new DcmTransferSyntax(DcmUID.JPEGSpectralSelectionNonHierarchicalProcess6_8, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGSpectralSelectionNonHierarchicalProcess7_9.UID] = new DcmTransferSyntax(DcmUID.JPEGSpectralSelectionNonHierarchicalProcess7_9, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGFullProgressionNonHierarchicalProcess10_12.UID] = new DcmTransferSyntax(DcmUID.JPEGFullProgressionNonHierarchicalProcess10_12, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGFullProgressionNonHierarchicalProcess11_13.UID] = new DcmTransferSyntax(DcmUID.JPEGFullProgressionNonHierarchicalProcess11_13, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLosslessNonHierarchicalProcess14.UID] = new DcmTransferSyntax(DcmUID.JPEGLosslessNonHierarchicalProcess14, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLosslessNonHierarchicalProcess15.UID] = new DcmTransferSyntax(DcmUID.JPEGLosslessNonHierarchicalProcess15, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGExtendedHierarchicalProcess16_18.UID] = new DcmTransferSyntax(DcmUID.JPEGExtendedHierarchicalProcess16_18, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGExtendedHierarchicalProcess17_19.UID] = new DcmTransferSyntax(DcmUID.JPEGExtendedHierarchicalProcess17_19, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGSpectralSelectionHierarchicalProcess20_22.UID] = new DcmTransferSyntax(DcmUID.JPEGSpectralSelectionHierarchicalProcess20_22, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGSpectralSelectionHierarchicalProcess21_23.UID] = new DcmTransferSyntax(DcmUID.JPEGSpectralSelectionHierarchicalProcess21_23, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGFullProgressionHierarchicalProcess24_26.UID] = new DcmTransferSyntax(DcmUID.JPEGFullProgressionHierarchicalProcess24_26, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGFullProgressionHierarchicalProcess25_27.UID] = new DcmTransferSyntax(DcmUID.JPEGFullProgressionHierarchicalProcess25_27, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLosslessHierarchicalProcess28.UID] = new DcmTransferSyntax(DcmUID.JPEGLosslessHierarchicalProcess28, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLosslessHierarchicalProcess29.UID] = new DcmTransferSyntax(DcmUID.JPEGLosslessHierarchicalProcess29, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLosslessProcess14SV1.UID] = new DcmTransferSyntax(DcmUID.JPEGLosslessProcess14SV1, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLSLosslessImageCompression.UID] = new DcmTransferSyntax(DcmUID.JPEGLSLosslessImageCompression, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEGLSLossyNearLosslessImageCompression.UID] = new DcmTransferSyntax(DcmUID.JPEGLSLossyNearLosslessImageCompression, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEG2000ImageCompression.UID] = new DcmTransferSyntax(DcmUID.JPEG2000ImageCompression, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEG2000ImageCompressionLosslessOnly.UID] = new DcmTransferSyntax(DcmUID.JPEG2000ImageCompressionLosslessOnly, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEG2000Part2MulticomponentImageCompressionLosslessOnly.UID] = new DcmTransferSyntax(DcmUID.JPEG2000Part2MulticomponentImageCompressionLosslessOnly, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPEG2000Part2MulticomponentImageCompression.UID] = new DcmTransferSyntax(DcmUID.JPEG2000Part2MulticomponentImageCompression, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPIPReferenced.UID] = new DcmTransferSyntax(DcmUID.JPIPReferenced, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.JPIPReferencedDeflate.UID] = new DcmTransferSyntax(DcmUID.JPIPReferencedDeflate, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.RLELossless.UID] = new DcmTransferSyntax(DcmUID.RLELossless, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            // The MIME and XML encodings are also given eFormat.Encapsulated, like the image
            // compression syntaxes.
            _mDictionary[DcmUID.RFC2557MIMEEncapsulation.UID] = new DcmTransferSyntax(DcmUID.RFC2557MIMEEncapsulation, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
            _mDictionary[DcmUID.XMLEncoding.UID] = new DcmTransferSyntax(DcmUID.XMLEncoding, eSyntax.ExplicitVR, DcmStream.eEndian.Little, eFormat.Encapsulated);
        }

        #endregion

        #region Private members

        /// <summary>
        /// These initial values are overwritten by the internal constructor, which assigns all
        /// four.
        /// </summary>
        private DcmUID _mUid = null;
        private eSyntax _mSyntax = eSyntax.ImplicitVR;
        private DcmStream.eEndian _mEndian = DcmStream.eEndian.Little;
        private eFormat _mFormat = eFormat.None;

        private DcmTransferSyntax()
            : base()
        {
        }

        /// <summary>
        /// Being internal, this lets code in the same assembly make instances outside the table;
        /// such instances still compare equal to table entries that have the same UID, because ==
        /// compares Uid strings.
        /// </summary>
        internal DcmTransferSyntax(DcmUID uid, eSyntax syntax, DcmStream.eEndian endian, eFormat format)
            : base()
        {
            _mUid = uid;
            Syntax = syntax;
            Endian = endian;
            Format = format;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// This string is also the key used in the static dictionary.
        /// </summary>
        public string Uid { get { return _mUid.UID; } }

        /// <summary>
        /// Builds a new array on every call, one byte per character under ASCII, with no padding or
        /// terminator added.
        /// </summary>
        public byte[] UidValue { get { return Encoding.ASCII.GetBytes(Uid); } }

        public string Description { get { return _mUid.Description; } }

        public eSyntax Syntax { get { return _mSyntax; } private set { _mSyntax = value; } }

        public DcmStream.eEndian Endian { get { return _mEndian; } private set { _mEndian = value; } }

        public eFormat Format { get { return _mFormat; } private set { _mFormat = value; } }

        #endregion

        #region Static properties

        /// <summary>
        /// Looks up the ImplicitVRLittleEndian entry, so it returns the same instance as
        /// GetDefaultTransferSyntax.
        /// </summary>
        public static DcmTransferSyntax Default { get { return _mDictionary[DcmUID.ImplicitVRLittleEndian.UID]; } }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return _mUid.ToString();
        }

        public static DcmTransferSyntax GetDefaultTransferSyntax()
        {
            return _mDictionary[DcmUID.ImplicitVRLittleEndian.UID];
        }

        /// <summary>
        /// Returns null for an unknown UID. The dictionary uses the default string comparer, so the
        /// match is exact and case-sensitive. A null uid makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public static DcmTransferSyntax GetInstance(string uid)
        {
            if (!_mDictionary.ContainsKey(uid))
                return null;

            return _mDictionary[uid];
        }

        #endregion

        #region Static methods

        /// <summary>
        /// ReferenceEquals returns true when both sides are null, and the casts to object stop the
        /// null checks from calling this operator again. For example, null == null gives true,
        /// while x == null gives false for any non-null x.
        /// </summary>
        public static bool operator ==( DcmTransferSyntax a, DcmTransferSyntax b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if ((object)a == null || (object)b == null)
                return false;
            return (a.Uid == b.Uid);
        }

        /// <summary>
        /// Defined through == so the two operators cannot disagree.
        /// </summary>
        public static bool operator !=( DcmTransferSyntax a, DcmTransferSyntax b)
        {
            return (!(a == b));
        }

        /// <summary>
        /// A null obj fails the is test and returns false; any other DcmTransferSyntax is compared
        /// by UID through the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is DcmTransferSyntax))
                return false;

            return this == (DcmTransferSyntax)obj;
        }

        /// <summary>
        /// Hashes the same Uid string that Equals compares, so instances that are equal also get
        /// equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return Uid.GetHashCode();
        }

        #endregion
    }
}
