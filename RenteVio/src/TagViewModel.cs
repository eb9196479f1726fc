/*
 * Read-only display row for one dictionary tag, with its selection fixed at construction.
 */
using BelmeLor.DICOM.Data;
using BelmeLor.UI.Common.ViewModel;

public sealed class TagViewModel : ValidatableViewModelBase
{
    private readonly bool _isSelected;
    private readonly DcmDictionary.Tag _tag;
    public TagViewModel(DcmDictionary.Tag tag, bool isSelected)
    {
        _tag = tag;
        this.IsSelected = isSelected;
    }
    /// <summary>
    /// Four-digit hex, so group 16 shows as "0010".
    /// </summary>
    public string Group => _tag.Group.ToString("X4");
    public string Element => _tag.Element.ToString("X4");
    public string Description => _tag.Description;
    /// <summary>
    /// Only the tag's first VR is shown.
    /// </summary>
    public string Vr => _tag.Vr[0].Value;
    public bool IsSelected { get => _isSelected; init => _isSelected = value; }
    public DcmDictionary.Tag Tag => _tag;
}
