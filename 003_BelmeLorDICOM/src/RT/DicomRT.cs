using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.RT;

public partial class DicomRT
{
    /// <summary>
    /// LINQ sequential access to all files.
    /// </summary>
    public IEnumerable<DcmFile> EnumAllFiles()
    {
        // The lists are read only when enumeration starts, so files added before that are
        // included. Changing a list while it is being walked throws InvalidOperationException.
        using var e = Enum().GetEnumerator();
        while (e.MoveNext())
        {
            var dl = e.Current;
            // A null list throws NullReferenceException here. An empty list adds no files.
            foreach (var df in dl)
                yield return df;
        }
    }

    /// <summary>
    /// Enumerates modalities. Path: Modality, Plan, Structure, Dose, Image.
    /// </summary>
    private IEnumerable<List<DcmFile>> Enum()
    {
        // This order sets the output order of EnumAllFiles: Modality, Plan, Structure, Dose, then
        // Image.
        yield return Modality;
        yield return Plan;
        yield return Structure;
        yield return Dose;
        yield return Image;
    }
}
