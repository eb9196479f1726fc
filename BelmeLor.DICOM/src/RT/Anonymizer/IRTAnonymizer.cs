using System;
using System.Collections.Generic;

namespace BelmeLor.DICOM.RT.Anonymizer;

/// <summary>
/// One step of the anonymization of a DicomRT. Every step shares one dictionary from old to new
/// UIDs, so that the files of the set still refer to each other.
/// </summary>
public interface IRTAnonymizer {
    List<RTAnoymizeResult> Run(AnonymizeSetting setting, Dictionary<string, string> uidDictionary, IProgress<RTAnoymizeResult> progress = null);
}
