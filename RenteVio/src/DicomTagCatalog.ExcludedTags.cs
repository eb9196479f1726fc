/*
 * Yields the group and element numbers of four UID tags as tuples: the SOP instance, study, series
 * and frame-of-reference UIDs. It is static and rebuilt on each enumeration.
 */
using System.Collections.Generic;

using BelmeLor.DICOM.Data;
using BelmeLor.UI.Common.ViewModel;

public sealed partial class DicomTagCatalog : WindowViewModelBase {
    static IEnumerable<(uint Group, uint Element)> GetExcludedTags() {
        yield return (DcmTag.SOPInstanceUID.Group, DcmTag.SOPInstanceUID.Element);
        yield return (DcmTag.StudyInstanceUID.Group, DcmTag.StudyInstanceUID.Element);
        yield return (DcmTag.SeriesInstanceUID.Group, DcmTag.SeriesInstanceUID.Element);
        yield return (DcmTag.FrameOfReferenceUID.Group, DcmTag.FrameOfReferenceUID.Element);
    }
}
