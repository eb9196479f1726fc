using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.RT;

public partial class DicomRT
{
    /// <summary>
    /// The kind of an RT file; DicomRTSetting maps each SOP Class UID to one.
    /// </summary>
    public enum RTItem
    {
        None,
        Modality,
        Plan,
        Structure,
        Dose,
        Image
    }

    public List<DcmFile> Modality { get; } = new();
    public List<DcmFile> Plan { get; } = new();
    public List<DcmFile> Structure { get; } = new();
    public List<DcmFile> Dose { get; } = new();
    public List<DcmFile> Image { get; } = new();

    /// <summary>
    /// Puts the file into the list of its kind. A file of kind None is not taken.
    /// </summary>
    public void Add(DicomRTSetting setting, DcmFile file)
    {
        switch (setting.GetRTItem(file))
        {
            case RTItem.Modality: Modality.Add(file); break;
            case RTItem.Plan: Plan.Add(file); break;
            case RTItem.Structure: Structure.Add(file); break;
            case RTItem.Dose: Dose.Add(file); break;
            case RTItem.Image: Image.Add(file); break;
        }
    }

    /// <summary>
    /// Reads every DICOM file of the folder and its subfolders and groups the RT files into one
    /// DicomRT per study, in the order the studies are met. Files that are not DICOM, cannot be
    /// read, or are of kind None are skipped.
    /// </summary>
    public static Task<List<DicomRT>> LoadFromFolderAsync(string folder, DicomRTSetting setting)
    {
        return Task.Run(() =>
        {
            var studies = new Dictionary<string, DicomRT>();
            var result = new List<DicomRT>();
            foreach (var path in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories))
            {
                DcmFile file;
                try
                {
                    if (!DcmFile.IsDicomFile(path))
                    {
                        continue;
                    }
                    file = new DcmFile(path);
                }
                catch (Exception)
                {
                    continue;
                }

                if (setting.GetRTItem(file) == RTItem.None)
                {
                    continue;
                }

                var study = file.StudyInstanceUID ?? string.Empty;
                if (!studies.TryGetValue(study, out var rt))
                {
                    rt = new DicomRT();
                    studies.Add(study, rt);
                    result.Add(rt);
                }
                rt.Add(setting, file);
            }
            return result;
        });
    }

    /// <summary>
    /// Writes every file of the set into the folder as "modality.SOPInstanceUID.dcm".
    /// </summary>
    public void Save(string folder)
    {
        Directory.CreateDirectory(folder);
        foreach (var file in EnumAllFiles())
        {
            file.Save(System.IO.Path.Combine(folder, GetFileName(file)));
        }
    }

    /// <summary>
    /// The name a file of the set is saved under: its modality and its SOP Instance UID.
    /// </summary>
    internal static string GetFileName(DcmFile file) => $"{file.Modality}.{file.SOPInstanceUID}.dcm";

    /// <summary>
    /// LINQ sequential access to all files.
    /// </summary>
    public IEnumerable<DcmFile> EnumAllFiles()
    {
        // The lists are read only when enumeration starts, so files added before that are
        // included. Changing a list while it is being walked throws InvalidOperationException.
        using var e = EnumFileLists().GetEnumerator();
        while (e.MoveNext())
        {
            var dl = e.Current;
            // A null list throws NullReferenceException here. An empty list adds no files.
            foreach (var df in dl)
                yield return df;
        }
    }

    /// <summary>
    /// Enumerates the file lists of each kind: Modality, Plan, Structure, Dose, Image.
    /// </summary>
    private IEnumerable<List<DcmFile>> EnumFileLists()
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
