using System.Collections.Generic;

using BelmeLor.UI.Common.ViewModel;

public sealed partial class DicomTagCatalog : WindowViewModelBase {
    /// <summary>
    /// Each entry is a DICOM (group, element) tag pair.
    /// </summary>
    static IEnumerable<(uint Group, uint Element)> GetExcludedTags() {
        yield return (0x0008, 0x0018);
        yield return (0x0020, 0x000D);
        yield return (0x0020, 0x000E);
        yield return (0x0020, 0x0052);
    }
}
