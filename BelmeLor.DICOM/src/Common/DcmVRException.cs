using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.Common
{
/// <summary>
/// An element read or set through a VR it does not have.
/// </summary>
public class DcmVRException : DcmException
{
    public DcmVRException(DcmDictionary.Tag tag, VR actual)
		: base(ErrorCode.InvalidVR, string.Format("{0} VR={1}", FormatTag(tag), actual))
	{
	}

    public DcmVRException(DcmDictionary.Tag tag, VR actual, VR expected)
		: base(ErrorCode.InvalidVR, string.Format("{0} VR={1} ({2})", FormatTag(tag), actual, expected))
	{
	}

    public DcmVRException(ErrorCode error, string message) : base(error, message)
	{
	}
}
}
