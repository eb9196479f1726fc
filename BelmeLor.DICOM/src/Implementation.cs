namespace BelmeLor.DICOM;

/// <summary>
/// The DICOM implementation identity of the running application: the program sets its id at start.
/// </summary>
public static class Implementation
{
    public static int AppId { get; set; }
}
