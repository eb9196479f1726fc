using System;
using System.Collections.Generic;
using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.RT.Anonymizer;

/// <summary>
/// Gives the Series and SOP Instance UIDs new values: the files' own (the ModalityAnonymizer
/// changed those of its files) and the series and instances referenced inside sequences of every
/// file, such as a structure set's images, a plan's structure set and a dose's plan.
/// </summary>
public class SeriesAnonymizer : IRTAnonymizer {
    private readonly DicomRT m_RTSource;

    public SeriesAnonymizer(DicomRT dicomRt) {
        m_RTSource = dicomRt;
    }

    public List<RTAnoymizeResult> Run(AnonymizeSetting setting, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress = null) {
        return RTAnonymizer.Execute(m_RTSource?.EnumAllFiles(), E => {
            if (!m_RTSource.Modality.Contains(E)) {
                RTAnonymizer.ChangeUID(E[DcmTag.SOPInstanceUID.Group, DcmTag.SOPInstanceUID.Element], uidDictionary);
                RTAnonymizer.ChangeUID(E[DcmTag.SeriesInstanceUID.Group, DcmTag.SeriesInstanceUID.Element], uidDictionary);
            }
            RTAnonymizer.ChangeReferencedUID(E, uidDictionary, (DcmTag.SeriesInstanceUID.Group, DcmTag.SeriesInstanceUID.Element), (0x08, 0x1155)); //ReferencedSOPInstanceUID
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
