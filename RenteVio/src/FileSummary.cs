/*
 * Keeps a loaded DICOM file's modality, path and SOP Instance UID from construction, and shows as
 * modality plus file name, e.g. "RTPLAN: plan.dcm".
 */
using System.IO;
using BelmeLor.DICOM.IO;

public sealed class FileSummary
{
	public FileSummary(DcmFile dcm)
	{
		this.Modality = dcm.Modality;
		this._dcmPath = dcm.Path;
		// Taken at load time, before the anonymizer replaces the UID.
		this.SOPInstanceUID = dcm.SOPInstanceUID;
	}

	private readonly string _dcmPath;

	public string Modality { get; init; }

	public string SOPInstanceUID { get; init; }

	public string GetSourcePath()
	{
		return this._dcmPath;
	}

	public override string ToString()
	{
		return $"{this.Modality}: {Path.GetFileName(this._dcmPath)}";
	}
}
