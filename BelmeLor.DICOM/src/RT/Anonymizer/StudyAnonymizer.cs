using System;
using System.Collections.Generic;

namespace BelmeLor.DICOM.RT.Anonymizer;

/// <summary>
/// Gives the Study Instance UIDs new values: the files' own (the ModalityAnonymizer changed those
/// of its files) and those referenced inside sequences of every file.
/// </summary>
public class StudyAnonymizer : IRTAnonymizer {
    private readonly DicomRT m_RTSource;

    public StudyAnonymizer(DicomRT dicomRt) {
        m_RTSource = dicomRt;
    }

    public List<RTAnoymizeResult> Run(AnonymizeSetting setting, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress = null) {
        return RTAnonymizer.Execute(m_RTSource?.EnumAllFiles(), E => {
            if (!m_RTSource.Modality.Contains(E)) {
                RTAnonymizer.ChangeUID(E[0x20, 0x0D], uidDictionary); //StudyInstanceUID
            }
            RTAnonymizer.ChangeReferencedUID(E, uidDictionary, (0x20, 0x0D));
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
