using System;
using BelmeLor.DICOM.Data;
using static BelmeLor.DICOM.Data.DcmDictionary;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.ViewModel;

namespace RenteVio.ViewModels;

/// <summary>
/// Represents a viewmodel object for anonymized item
/// </summary>
public sealed class AnonymizeItemViewModel : ValidatableViewModelBase
{
    private AnonymizeItem     m_item;
    private Tag                  m_tag;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="anonymizeItem">The anonymization item</param>
    /// <exception cref="ArgumentNullException">Raised when the anonymization item is null</exception>
    public AnonymizeItemViewModel(AnonymizeItem anonymizeItem)
    {
        if (anonymizeItem == null)
        {
            throw new ArgumentNullException("anonymizeInfo");
        }

        this.m_item = anonymizeItem;
        // Item reads m_item, so the field must be assigned first; the dictionary lookup decides
        // whether this rule can be shown at all.
        this.m_tag  = DcmDictionary.Instance().Find(Item.Group, Item.Element);

        // An unknown group and element pair is rejected here, so a constructed instance always
        // starts with a dictionary tag and Name has a description.
        if (this.m_tag == null)
        {
            throw new ArgumentException("Invalid tag (" + anonymizeItem.Group.ToString("x4") + "," + anonymizeItem.Element.ToString("x4"));
        }
    }

    /// <summary>
    /// Gets or Sets whether this item is target item
    /// </summary>
    public bool IsTarget 
    { 
        get { return m_item.IsTarget; } 
        // Raises no event when the value is unchanged, so the screen does not refresh for nothing.
        set { if (m_item.IsTarget == value) return; m_item.IsTarget = value; base.OnPropertyChanged("IsTarget"); } 
    }

    /// <summary>
    /// Gets the tag group in hex value
    /// </summary>
    public string Group
    {
        get { return m_item.Group.ToString("x4"); }
    }

    /// <summary>
    /// Gets the tag element in hex value
    /// </summary>
    public string Element
    {
        get { return m_item.Element.ToString("x4"); }
    }

    /// <summary>
    /// Gets the tag name
    /// </summary>
    public string Name
    {
        get { return m_tag?.Description; }
    }

    /// <summary>
    /// Gets anonymization action
    /// </summary>
    public AnonymizeItem.AnonymizingAction Action
    {
        get { return m_item.Action; }
    }

    /// <summary>
    /// Gets anonymization value
    /// </summary>
    public string Value
    {
        get { return m_item.ReplaceValue; }
    }

    /// <summary>
    /// Gets or Sets the anonymization information item
    /// </summary>
    public AnonymizeItem Item
    {
        get { return this.m_item; }
        // The existing item is updated in place rather than replaced, so every holder of that
        // object sees the new values. The tag is looked up again without the null check, so Name
        // can become null.
        set { m_item.Update(value); this.m_tag = DcmDictionary.Instance().Find(Item.Group, Item.Element); 
            // Every displayed property is raised because Update can change any of them, including
            // IsTarget.
            OnPropertyChanged("Group");   OnPropertyChanged("Element");
            OnPropertyChanged("Action");  OnPropertyChanged("Value");
            OnPropertyChanged("Name");    OnPropertyChanged("Item");
            OnPropertyChanged("IsTarget");
        }
    }
}
