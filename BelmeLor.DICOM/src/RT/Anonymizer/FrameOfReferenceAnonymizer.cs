using System;
using System.Collections.Generic;
using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.RT.Anonymizer;

/// <summary>
/// Gives the Frame of Reference UIDs new values: the files' own (the ModalityAnonymizer changed
/// those of its files) and those referenced inside sequences of every file.
/// </summary>
public class FrameOfReferenceAnonymizer : IRTAnonymizer {
    private readonly DicomRT m_RTSource;

    public FrameOfReferenceAnonymizer(DicomRT dicomRt) {
        m_RTSource = dicomRt;
    }

    public List<RTAnoymizeResult> Run(AnonymizeSetting setting, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress = null) {
        return RTAnonymizer.Execute(m_RTSource?.EnumAllFiles(), E => {
            if (!m_RTSource.Modality.Contains(E)) {
                RTAnonymizer.ChangeFrameOfReferenceUID(E, uidDictionary);
            }
            //FrameOfReferenceUID, ReferencedFrameOfReferenceUID, RelatedFrameOfReferenceUID
            RTAnonymizer.ChangeReferencedUID(E, uidDictionary, (DcmTag.FrameOfReferenceUID.Group, DcmTag.FrameOfReferenceUID.Element), (0x3006, 0x24), (0x3006, 0xC2));
            E.Elements.UpdateGroupLength();
        }, uidDictionary, progress);
    }
}
