using System;
using System.Collections.Generic;

namespace BelmeLor.DICOM.RT.Anonymizer;

/// <summary>
/// Applies the setting's tag actions to the files the ModalityAnonymizer does not cover.
/// </summary>
public class PatientAnonymizer : IRTAnonymizer {
    private readonly DicomRT m_RTSource;

    public PatientAnonymizer(DicomRT dicomRt) {
        m_RTSource = dicomRt;
    }

    public List<RTAnoymizeResult> Run(AnonymizeSetting setting, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress = null) {
        return RTAnonymizer.Execute(RTAnonymizer.EnumRTFiles(m_RTSource), E => {
            RTAnonymizer.Anonymize(E, setting);
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
