using System;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.RT.Anonymizer;

public class RTAnoymizeResult {
    public enum AnoymizeResult {
        None,
        Success,
        Fail
    }
    public static RTAnoymizeResult Success(DcmFile file) => new() { Result = AnoymizeResult.Success, File = file };
    public static RTAnoymizeResult Fail(DcmFile file, Exception ex) => new() { Result = AnoymizeResult.Fail, File = file, Error = ex?.Message };

    public override string ToString() {
        if (Result == AnoymizeResult.Fail) {
            return Result.ToString() + "\r\n" + Error;
        }
        return Result.ToString();
    }
    public AnoymizeResult Result { get; init; }
    public DcmFile File { get; init; }
    public string Error { get; init; }
}
