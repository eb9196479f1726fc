namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// A DICOM unique identifier with its name (PS3.6 Annex A): the transfer syntaxes and the RT
    /// storage SOP classes the library names.
    /// </summary>
    public class DcmUID
    {
        public static readonly DcmUID ImplicitVRLittleEndian = new DcmUID("1.2.840.10008.1.2", "Implicit VR Little Endian");
        public static readonly DcmUID ExplicitVRLittleEndian = new DcmUID("1.2.840.10008.1.2.1", "Explicit VR Little Endian");
        public static readonly DcmUID DeflatedExplicitVRLittleEndian = new DcmUID("1.2.840.10008.1.2.1.99", "Deflated Explicit VR Little Endian");
        public static readonly DcmUID ExplicitVRBigEndian = new DcmUID("1.2.840.10008.1.2.2", "Explicit VR Big Endian");
        public static readonly DcmUID MPEG2MainProfileMainLevel = new DcmUID("1.2.840.10008.1.2.4.100", "MPEG2 Main Profile @ Main Level");
        public static readonly DcmUID JPEGBaselineProcess1 = new DcmUID("1.2.840.10008.1.2.4.50", "JPEG Baseline (Process 1)");
        public static readonly DcmUID JPEGExtendedProcess2_4 = new DcmUID("1.2.840.10008.1.2.4.51", "JPEG Extended (Process 2 & 4)");
        public static readonly DcmUID JPEGExtendedProcess3_5 = new DcmUID("1.2.840.10008.1.2.4.52", "JPEG Extended (Process 3 & 5)");
        public static readonly DcmUID JPEGSpectralSelectionNonHierarchicalProcess6_8 = new DcmUID("1.2.840.10008.1.2.4.53", "JPEG Spectral Selection, Non-Hierarchical (Process 6 & 8)");
        public static readonly DcmUID JPEGSpectralSelectionNonHierarchicalProcess7_9 = new DcmUID("1.2.840.10008.1.2.4.54", "JPEG Spectral Selection, Non-Hierarchical (Process 7 & 9)");
        public static readonly DcmUID JPEGFullProgressionNonHierarchicalProcess10_12 = new DcmUID("1.2.840.10008.1.2.4.55", "JPEG Full Progression, Non-Hierarchical (Process 10 & 12)");
        public static readonly DcmUID JPEGFullProgressionNonHierarchicalProcess11_13 = new DcmUID("1.2.840.10008.1.2.4.56", "JPEG Full Progression, Non-Hierarchical (Process 11 & 13)");
        public static readonly DcmUID JPEGLosslessNonHierarchicalProcess14 = new DcmUID("1.2.840.10008.1.2.4.57", "JPEG Lossless, Non-Hierarchical (Process 14)");
        public static readonly DcmUID JPEGLosslessNonHierarchicalProcess15 = new DcmUID("1.2.840.10008.1.2.4.58", "JPEG Lossless, Non-Hierarchical (Process 15)");
        public static readonly DcmUID JPEGExtendedHierarchicalProcess16_18 = new DcmUID("1.2.840.10008.1.2.4.59", "JPEG Extended, Hierarchical (Process 16 & 18)");
        public static readonly DcmUID JPEGExtendedHierarchicalProcess17_19 = new DcmUID("1.2.840.10008.1.2.4.60", "JPEG Extended, Hierarchical (Process 17 & 19)");
        public static readonly DcmUID JPEGSpectralSelectionHierarchicalProcess20_22 = new DcmUID("1.2.840.10008.1.2.4.61", "JPEG Spectral Selection, Hierarchical (Process 20 & 22)");
        public static readonly DcmUID JPEGSpectralSelectionHierarchicalProcess21_23 = new DcmUID("1.2.840.10008.1.2.4.62", "JPEG Spectral Selection, Hierarchical (Process 21 & 23)");
        public static readonly DcmUID JPEGFullProgressionHierarchicalProcess24_26 = new DcmUID("1.2.840.10008.1.2.4.63", "JPEG Full Progression, Hierarchical (Process 24 & 26)");
        public static readonly DcmUID JPEGFullProgressionHierarchicalProcess25_27 = new DcmUID("1.2.840.10008.1.2.4.64", "JPEG Full Progression, Hierarchical (Process 25 & 27)");
        public static readonly DcmUID JPEGLosslessHierarchicalProcess28 = new DcmUID("1.2.840.10008.1.2.4.65", "JPEG Lossless, Hierarchical (Process 28)");
        public static readonly DcmUID JPEGLosslessHierarchicalProcess29 = new DcmUID("1.2.840.10008.1.2.4.66", "JPEG Lossless, Hierarchical (Process 29)");
        public static readonly DcmUID JPEGLosslessProcess14SV1 = new DcmUID("1.2.840.10008.1.2.4.70", "JPEG Lossless, Non-Hierarchical, First-Order Prediction (Process 14 [Selection Value 1])");
        public static readonly DcmUID JPEGLSLosslessImageCompression = new DcmUID("1.2.840.10008.1.2.4.80", "JPEG-LS Lossless Image Compression");
        public static readonly DcmUID JPEGLSLossyNearLosslessImageCompression = new DcmUID("1.2.840.10008.1.2.4.81", "JPEG-LS Lossy (Near-Lossless) Image Compression");
        public static readonly DcmUID JPEG2000ImageCompressionLosslessOnly = new DcmUID("1.2.840.10008.1.2.4.90", "JPEG 2000 Image Compression (Lossless Only)");
        public static readonly DcmUID JPEG2000ImageCompression = new DcmUID("1.2.840.10008.1.2.4.91", "JPEG 2000 Image Compression");
        public static readonly DcmUID JPEG2000Part2MulticomponentImageCompressionLosslessOnly = new DcmUID("1.2.840.10008.1.2.4.92", "JPEG 2000 Part 2 Multi-component Image Compression (Lossless Only)");
        public static readonly DcmUID JPEG2000Part2MulticomponentImageCompression = new DcmUID("1.2.840.10008.1.2.4.93", "JPEG 2000 Part 2 Multi-component Image Compression");
        public static readonly DcmUID JPIPReferenced = new DcmUID("1.2.840.10008.1.2.4.94", "JPIP Referenced");
        public static readonly DcmUID JPIPReferencedDeflate = new DcmUID("1.2.840.10008.1.2.4.95", "JPIP Referenced Deflate");
        public static readonly DcmUID RLELossless = new DcmUID("1.2.840.10008.1.2.5", "RLE Lossless");
        public static readonly DcmUID RFC2557MIMEEncapsulation = new DcmUID("1.2.840.10008.1.2.6.1", "RFC 2557 MIME encapsulation");
        public static readonly DcmUID XMLEncoding = new DcmUID("1.2.840.10008.1.2.6.2", "XML Encoding");
        public static readonly DcmUID RTDoseStorage = new DcmUID("1.2.840.10008.5.1.4.1.1.481.2", "RT Dose Storage");
        public static readonly DcmUID RTStructureSetStorage = new DcmUID("1.2.840.10008.5.1.4.1.1.481.3", "RT Structure Set Storage");
        public static readonly DcmUID RTPlanStorage = new DcmUID("1.2.840.10008.5.1.4.1.1.481.5", "RT Plan Storage");

        private readonly string _uid;
        private readonly string _description;

        private DcmUID(string uid, string description)
        {
            _uid = uid;
            _description = description;
        }

        public string UID
        {
            get { return _uid; }
        }

        public string Description
        {
            get { return _description; }
        }

        public override string ToString()
        {
            return _uid;
        }
    }
}
