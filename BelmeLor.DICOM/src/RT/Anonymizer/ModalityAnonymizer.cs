using System;
using System.Collections.Generic;

namespace BelmeLor.DICOM.RT.Anonymizer;
public class ModalityAnonymizer : IRTAnonymizer {
    private readonly DicomRT m_RTSource;

    public ModalityAnonymizer(DicomRT dicomRt) {
        m_RTSource = dicomRt;
    }

    public List<RTAnoymizeResult> Run(AnonymizeSetting setting, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress = null) {
        return RTAnonymizer.Execute(m_RTSource?.Modality, E => {
            RTAnonymizer.Anonymize(E, setting);
            RTAnonymizer.ChangeUID(E, uidDictionary);
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
