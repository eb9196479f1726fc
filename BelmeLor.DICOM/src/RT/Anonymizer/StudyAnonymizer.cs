using System;
using System.Collections.Generic;
using BelmeLor.DICOM.Data;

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
                RTAnonymizer.ChangeUID(E[DcmTag.StudyInstanceUID.Group, DcmTag.StudyInstanceUID.Element], uidDictionary);
            }
            RTAnonymizer.ChangeReferencedUID(E, uidDictionary, (DcmTag.StudyInstanceUID.Group, DcmTag.StudyInstanceUID.Element));
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
