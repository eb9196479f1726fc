using System.Collections.Generic;
using BelmeLor.DICOM.RT;

public sealed class ConverterState
{
    private readonly DicomRTSetting settings;
    private List<string> messages = new List<string>();
    /// <summary>
    /// Holds the RT settings given at construction; they cannot be replaced afterwards.
    /// </summary>
    public ConverterState(DicomRTSetting dcmRTSetting) => settings = dcmRTSetting;
}
