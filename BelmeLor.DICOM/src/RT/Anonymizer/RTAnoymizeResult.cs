using System;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.RT.Anonymizer;

public class RTAnoymizeResult {
    public enum AnoymizeResult {
        None,
        Success,
        Fail
    }
    public static RTAnoymizeResult Success(DcmFile file, string sopInstanceUID) => new() { Result = AnoymizeResult.Success, File = file, SOPInstanceUID = sopInstanceUID };
    public static RTAnoymizeResult Fail(DcmFile file, Exception ex, string sopInstanceUID) => new() { Result = AnoymizeResult.Fail, File = file, Error = ex?.Message, SOPInstanceUID = sopInstanceUID };

    public override string ToString() {
        if (Result == AnoymizeResult.Fail) {
            return Result.ToString() + "\r\n" + Error;
        }
        return Result.ToString();
    }
    public AnoymizeResult Result { get; init; }
    public DcmFile File { get; init; }
    public string Error { get; init; }
    /// <summary>
    /// The SOP Instance UID the file was loaded with, not the new one.
    /// </summary>
    public string SOPInstanceUID { get; init; }
}
