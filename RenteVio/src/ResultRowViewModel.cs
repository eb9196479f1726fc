/*
 * One row of the result list: it exposes a loaded file's summary and its study, the file's
 * anonymize result with change notification, and a brush for its modality taken from a fixed table
 * of RT modalities or derived from the name.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using BelmeLor.Common;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.Helper;
using CommunityToolkit.Mvvm.ComponentModel;
using ModalityNames = BelmeLor.DICOM.Data.Modality;

public sealed partial class ResultRowViewModel : ObservableObject
{
    private RTAnoymizeResult.AnoymizeResult _result;
    private readonly StudyRecord _study;
    private readonly FileSummary _source;
    /// <summary>
    /// Shared by all rows; modalities missing from the table are handled by CreateModalityBrush
    /// through GetOrCreate.
    /// </summary>
    private static Dictionary<string, Brush> _modalityColors = new()
    {
        [ModalityNames.RTIMAGE] = MediaHelper.ToBrush("#08B3E2"),
        [ModalityNames.RTPLAN] = MediaHelper.ToBrush("#FB8521"),
        [ModalityNames.INTENSITYMAP] = MediaHelper.ToBrush("#2F8DDB"),
        [ModalityNames.RTRECORD] = MediaHelper.ToBrush("#D901FD"),
        [ModalityNames.RTDOSE] = MediaHelper.ToBrush("#1BCD93"),
        [ModalityNames.RTSTRUCT] = MediaHelper.ToBrush("#EE3191")
    };
    public ResultRowViewModel(StudyRecord study, FileSummary source)
    {
        _source = source;
        _study = study;
    }
    public string Modality => _source.Modality;
    /// <summary>
    /// A null modality is looked up as an empty string.
    /// </summary>
    public Brush ModalityColor => _modalityColors.GetOrCreate(_source.Modality ?? string.Empty, CreateModalityBrush);
    public string SouracePath => _source.GetSourcePath();
    public string FileName => Path.GetFileName(_source.GetSourcePath());
    public RTAnoymizeResult.AnoymizeResult Result { get => _result; set => SetProperty(ref _result, value); }
    public FileSummary Source => _source;
    public StudyRecord Study => _study;
    /// <summary>
    /// The source file's UID as loaded, before anonymization.
    /// </summary>
    public string SOPInstanceUID => _source.SOPInstanceUID;
    /// <summary>
    /// Marks the row's file as anonymized.
    /// </summary>
    public void MarkAnonymized()
    {
        Result = RTAnoymizeResult.AnoymizeResult.Success;
    }
    /// <summary>
    /// A colour made from the modality name, so the same modality always gets the same colour.
    /// </summary>
    private static Brush CreateModalityBrush(string modality)
    {
        int hash = 0;
        foreach (char c in modality)
        {
            // unchecked lets the sum wrap on overflow; for "CT", 67 then 67*31+84 = 2161.
            hash = unchecked(hash * 31 + c);
        }
        // Masking keeps the low 24 bits and is never negative, so 2161 (0x871) gives "#000871".
        return MediaHelper.ToBrush($"#{hash & 0xFFFFFF:X6}");
    }
}
