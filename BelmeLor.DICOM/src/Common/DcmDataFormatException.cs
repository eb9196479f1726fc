using System;
using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.Common
{
/// <summary>
/// A value, a file or a dictionary line that does not have the form DICOM gives it.
/// </summary>
public class DcmDataFormatException : DcmException
{
    public DcmDataFormatException(ErrorCode error, string message) : base(error, message)
	{
	}

    public DcmDataFormatException(ErrorCode error, DcmDictionary.Tag tag, string message)
		: base(error, FormatTag(tag) + " " + message)
	{
	}

    public DcmDataFormatException(VR vr, VM vm, DcmDictionary.Tag tag, Exception inner)
		: base(ErrorCode.InvalidData, string.Format("{0} VR={1} VM={2}: {3}", FormatTag(tag), vr, vm, inner.Message), inner)
	{
	}

    public DcmDataFormatException(DcmDictionary.Tag tag) : base(ErrorCode.InvalidData, FormatTag(tag))
	{
	}

    public DcmDataFormatException(Exception inner) : base(ErrorCode.InvalidData, inner)
	{
	}
}
}
