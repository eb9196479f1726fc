using System;
using System.Collections.Generic;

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
                RTAnonymizer.ChangeUID(E[0x08, 0x18], uidDictionary); //SOPInstanceUID
                RTAnonymizer.ChangeUID(E[0x20, 0x0E], uidDictionary); //SeriesInstanceUID
            }
            RTAnonymizer.ChangeReferencedUID(E, uidDictionary, (0x20, 0x0E), (0x08, 0x1155)); //ReferencedSOPInstanceUID
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
