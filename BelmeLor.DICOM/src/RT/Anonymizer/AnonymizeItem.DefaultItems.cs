using System.Collections.Generic;

namespace BelmeLor.DICOM.RT.Anonymizer
{
    public partial class AnonymizeItem
    {
        public static IEnumerable<AnonymizeItem> DefaultItems()
        {
            // Patient's Name
            yield return new AnonymizeItem(0x0010, 0x0010, T.E(482511905));
            // Patient ID
            yield return new AnonymizeItem(0x0010, 0x0020, T.E(482511921));
            // Patient's Birth Date
            yield return new AnonymizeItem(0x0010, 0x0030, T.E(482511874));
            // Patient's Birth Time
            yield return new AnonymizeItem(0x0010, 0x0032, T.E(482511893));
            // Patient's Sex
            yield return new AnonymizeItem(0x0010, 0x0040, T.E(482512358));
            // Other Patient IDs
            yield return new AnonymizeItem(0x0010, 0x1000, T.E(482512382));
            // Other Patient Names
            yield return new AnonymizeItem(0x0010, 0x1001, T.E(482511905));
            // Patient's Age
            yield return new AnonymizeItem(0x0010, 0x1010, T.E(482512371));
            // Patient's Size
            yield return new AnonymizeItem(0x0010, 0x1020, T.E(482512371));
            // Patient's Weight
            yield return new AnonymizeItem(0x0010, 0x1030, T.E(482512371));
            // Patient's Address
            yield return new AnonymizeItem(0x0010, 0x1040, T.E(482511905));
            // Patient's Mother's Birth Name
            yield return new AnonymizeItem(0x0010, 0x1060, T.E(482511905));
            // Additional Patient History
            yield return new AnonymizeItem(0x0010, 0x21b0, T.E(482511905));
            // Patient Comments
            yield return new AnonymizeItem(0x0010, 0x4000, T.E(482511905));

            // Recognition Code
            yield return new AnonymizeItem(0x0008, 0x0010, T.E(482511905));
            // Study Date
            yield return new AnonymizeItem(0x0008, 0x0020, T.E(482511874));
            // Series Date
            yield return new AnonymizeItem(0x0008, 0x0021, T.E(482511874));
            // Acquisition Date
            yield return new AnonymizeItem(0x0008, 0x0022, T.E(482511874));
            // Content Date
            yield return new AnonymizeItem(0x0008, 0x0023, T.E(482511874));
            // Study Time
            yield return new AnonymizeItem(0x0008, 0x0030, T.E(482511893));
            // Series Time
            yield return new AnonymizeItem(0x0008, 0x0031, T.E(482511893));
            // Acquisition Time
            yield return new AnonymizeItem(0x0008, 0x0032, T.E(482511893));
            // Content Time
            yield return new AnonymizeItem(0x0008, 0x0033, T.E(482511893));
            // Accession Number
            yield return new AnonymizeItem(0x0008, 0x0050, T.E(482512371));
            // Institution Name
            yield return new AnonymizeItem(0x0008, 0x0080, T.E(482511905));
            // Institution Address
            yield return new AnonymizeItem(0x0008, 0x0081, T.E(482511905));
            // Referring Physician's Name
            yield return new AnonymizeItem(0x0008, 0x0090, T.E(482511905));
            // Referring Physician's Address
            yield return new AnonymizeItem(0x0008, 0x0092, T.E(482511905));
            // Referring Physician's Telephone Numbers
            yield return new AnonymizeItem(0x0008, 0x0094, T.E(482512382));
            // Station Name
            yield return new AnonymizeItem(0x0008, 0x1010, T.E(482511905));
            // Study Description
            yield return new AnonymizeItem(0x0008, 0x1030, AnonymizingAction.Empty);
            // Series Description
            yield return new AnonymizeItem(0x0008, 0x103e, AnonymizingAction.Empty);
            // Institution Name
            yield return new AnonymizeItem(0x0008, 0x0080, AnonymizingAction.Empty);
            // Institutional Department Name
            yield return new AnonymizeItem(0x0008, 0x1040, T.E(482511905));
            // Physician(s) of Record
            yield return new AnonymizeItem(0x0008, 0x1048, T.E(482511905));
            // Performing Physician's Name
            yield return new AnonymizeItem(0x0008, 0x1050, T.E(482511905));
            // Name of Physician(s) Reading Study
            yield return new AnonymizeItem(0x0008, 0x1060, T.E(482511905));
            // Operators' Name
            yield return new AnonymizeItem(0x0008, 0x1070, T.E(482511905));
            // Admitting Diagnoses Description
            yield return new AnonymizeItem(0x0008, 0x1080, AnonymizingAction.Empty);
            // Manufacturer's Model Name
            yield return new AnonymizeItem(0x0008, 0x1090, T.E(482511905));
            // Derivation Description
            yield return new AnonymizeItem(0x0008, 0x2111, T.E(482511905));

            // Device Serial Number
            yield return new AnonymizeItem(0x0018, 0x1000, T.E(482512371));
            // Protocol Name
            yield return new AnonymizeItem(0x0018, 0x1030, T.E(482511905));

            // Study ID
            yield return new AnonymizeItem(0x0020, 0x0010, T.E(482512371));
            // Series Number
            yield return new AnonymizeItem(0x0020, 0x0011, T.E(482512371));
            // Image Comments
            yield return new AnonymizeItem(0x0020, 0x4000, AnonymizingAction.Empty);

            // Review Date
            yield return new AnonymizeItem(0x300e, 0x0004, T.E(482511874));
            // Review Time
            yield return new AnonymizeItem(0x300e, 0x0005, T.E(482511893));
            // Reviewer Name
            yield return new AnonymizeItem(0x300e, 0x0008, T.E(482511905));
            // Dose Reference UID
            yield return new AnonymizeItem(0x300a, 0x0013, AnonymizingAction.Remove);
        }
    }
}
