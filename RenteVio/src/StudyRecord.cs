using System.Collections.Generic;
using System.Threading.Tasks;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;

public sealed partial class StudyRecord
{
    private string _studyInstanceUID;
    /// <summary>
    /// A record starts from one file; further files of the same study are added to Files later.
    /// </summary>
    public StudyRecord(string folder, DcmFile file)
    {
        Files.Add(new FileSummary(file));
        Folder = folder;
        SetStudyInstanceUID(file.StudyInstanceUID);
        PatientID = file.PatientID;
        PatientName = file.PatientName;
    }
    public string Folder { get; set; }
    public string PatientID { get; init; }
    public string PatientName { get; init; }
    public List<FileSummary> Files { get; set; } = new List<FileSummary>();
    public string StudyInstanceUID => _studyInstanceUID;
    private void SetStudyInstanceUID(string uid)
    {
        _studyInstanceUID = uid;
    }
    /// <summary>
    /// Adds a further file of the same study.
    /// </summary>
    public void Add(DcmFile file)
    {
        Files.Add(new FileSummary(file));
    }
    /// <summary>
    /// Reads the study's files again and puts each into the DicomRT list of its kind.
    /// </summary>
    public Task<DicomRT> Merge(DicomRTSetting setting)
    {
        return Task.Run(() =>
        {
            DicomRT rt = new();
            foreach (FileSummary summary in Files)
            {
                rt.Add(setting, new DcmFile(summary.GetSourcePath()));
            }
            return rt;
        });
    }
}
