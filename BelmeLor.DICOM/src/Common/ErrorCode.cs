namespace BelmeLor.DICOM.Common
{
/// <summary>
/// Kinds of error a DcmException reports.
/// </summary>
public enum ErrorCode
{
	GeneralException,
	InvalidPropertyCall,
	ElementNotContain,
	InvalidData,
	InvalidVmType,
	InvalidVR,
	InvalidFile,
	InvalidFunctionCall,
	ValueNull,
	NoElementInDictionary,
}
}
