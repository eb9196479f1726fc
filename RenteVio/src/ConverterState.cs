using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;

public sealed class ConverterState
{
    private readonly DicomRTSetting settings;
    private List<string> messages = new List<string>();
    /// <summary>
    /// Holds the RT settings given at construction; they cannot be replaced afterwards.
    /// </summary>
    public ConverterState(DicomRTSetting dcmRTSetting) => settings = dcmRTSetting;

    /// <summary>
    /// Reads every DICOM file of a folder (with its subfolders) or a single dropped file, and groups
    /// the RT files by study. Files that are not DICOM, or whose SOP class the setting does not know,
    /// are skipped; a DICOM file that cannot be read is recorded in GetErrors.
    /// </summary>
    public Task<List<StudyRecord>> LoadAsync(string path, IProgress<string> progress, CancellationToken ct)
    {
        return Task.Run(() =>
        {
            string[] paths = File.Exists(path) ? new[] { path } : Directory.GetFiles(path, "*", SearchOption.AllDirectories);
            Dictionary<string, StudyRecord> studies = new();
            for (int i = 0; i < paths.Length; i++)
            {
                ct.ThrowIfCancellationRequested();
                progress?.Report($"Loading {i + 1}/{paths.Length}");
                DcmFile file;
                try
                {
                    if (!DcmFile.IsDicomFile(paths[i]))
                    {
                        continue;
                    }

                    file = new DcmFile(paths[i]);
                }
                catch (Exception ex)
                {
                    messages.Add($"{paths[i]}: {ex.Message}");
                    continue;
                }

                if (settings.GetRTItem(file) == DicomRT.RTItem.None)
                {
                    continue;
                }

                string studyInstanceUID = file.StudyInstanceUID ?? string.Empty;
                if (studies.TryGetValue(studyInstanceUID, out StudyRecord record))
                {
                    record.Add(file);
                }
                else
                {
                    studies.Add(studyInstanceUID, new StudyRecord(Path.GetDirectoryName(paths[i]), file));
                }
            }

            return studies.Values.ToList();
        }, ct);
    }

    public IReadOnlyList<string> GetErrors() => messages;
}
