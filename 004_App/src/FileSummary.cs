using BelmeLor.DICOM.IO;

/// <summary>
/// Keeps only the modality and file name for display, for example "RTPLAN: plan.dcm".
/// </summary>
public sealed class FileSummary
{
	public FileSummary(DcmFile dcm)
	{
		this.Modality = dcm.Modality;
		this._dcmPath = dcm.Path;
	}

	private readonly string _dcmPath;

	public string Modality { get; init; }

	public override string ToString()
	{
		return $"{this.Modality}: {Path.GetFileName(this._dcmPath)}";
	}
}
