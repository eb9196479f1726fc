using System.Collections;

namespace BelmeLor.DICOM.Data;

/// <summary>
/// Data struture represents entire dicom image.
/// All DataElements contain binary data which could be
/// already uncompressed (depends on the context).
/// </summary>
public partial class DcmDataset : IEnumerable
{
    /// <summary>
    /// The elements in the order they are read or kept: Insert places a new tag in ascending
    /// (group, element) order, which is the order Save writes.
    /// </summary>
    private readonly List<DataElement> _elements = new List<DataElement>();
    private DcmTransferSyntax _transferSyntax = DcmTransferSyntax.Default;

    public DcmDataset()
    {
    }

    public DcmDataset(DcmTransferSyntax transferSyntax)
    {
        _transferSyntax = transferSyntax;
    }

    /// <summary>
    /// A copy: every element is copied, so changes to the copy do not reach src.
    /// </summary>
    public DcmDataset(DcmDataset src)
    {
        _transferSyntax = src.TransferSyntax;
        foreach (DataElement element in src._elements)
        {
            _elements.Add(new DataElement(element, src.TransferSyntax));
        }
    }

    public DcmTransferSyntax TransferSyntax
    {
        get { return _transferSyntax; }
        set { _transferSyntax = value; }
    }

    /// <summary>
    /// The element with this tag, or null.
    /// </summary>
    public DataElement? this[ushort group, ushort element]
    {
        get { return Find(group, element); }
    }

    public DataElement? Find(ushort group, ushort element)
    {
        return _elements.Find(e => e.Group == group && e.Element == element);
    }

    public DataElement[] GetElements(ushort group)
    {
        return _elements.FindAll(e => e.Group == group).ToArray();
    }

    /// <summary>
    /// Appends an element as read, after the others.
    /// </summary>
    public void AddNew(DataElement element)
    {
        _elements.Add(element);
    }

    /// <summary>
    /// Replaces the element with the same tag, or adds the element in tag order.
    /// </summary>
    public void Insert(DataElement element)
    {
        int index = _elements.FindIndex(e => e.Group == element.Group && e.Element == element.Element);
        if (index != -1)
        {
            _elements[index] = element;
            return;
        }
        index = _elements.FindIndex(e => e.Group > element.Group || (e.Group == element.Group && e.Element > element.Element));
        _elements.Insert(index == -1 ? _elements.Count : index, element);
    }

    public void Remove(DataElement element)
    {
        _elements.Remove(element);
    }

    public void Remove(IEnumerable<DataElement> elements)
    {
        foreach (DataElement element in elements)
        {
            _elements.Remove(element);
        }
    }

    public void Clear()
    {
        _elements.Clear();
    }

    public IEnumerator GetEnumerator()
    {
        return _elements.GetEnumerator();
    }

    /// <summary>
    /// Sets each group length element (gggg,0000) present to the length of the rest of its group.
    /// </summary>
    public void UpdateGroupLength()
    {
        foreach (DataElement groupLength in _elements.FindAll(e => DcmDictionary.IsGroupLengthTag(e.Element)))
        {
            uint length = 0;
            foreach (DataElement element in GetElements(groupLength.Group))
            {
                if (element != groupLength)
                {
                    length += (uint)element.GetElementLength(TransferSyntax);
                }
            }
            groupLength.SetUInt(length);
        }
    }

    /// <summary>
    /// Replacement for 'GetEnumerator'.
    /// </summary>
    public IEnumerable<DataElement> EnumElements()
    {
        // The foreach casts each item of the non-generic enumerator to DataElement, so any other
        // item type throws InvalidCastException once enumeration reaches it.
        foreach (DataElement element in this)
            yield return element;
    }

    /// <summary>
    /// Returns DataElements with sequence VR.
    /// </summary>
    public IEnumerable<DataElement> EnumSequences()
    {
        foreach (var element in EnumElements())
            if (element.IsSequenceTag) 
                yield return element;
    }

    /// <summary>
    /// Returns DataElements corresponding to private section.
    /// </summary>
    public IEnumerable<DataElement> EnumPrivateElements()
    {
        // The using statement disposes the inner enumerator even when the caller stops early, for
        // example with First() or break.
        using var e = EnumElements().GetEnumerator();
        while (e.MoveNext())
        {
            var p = e.Current;
            // Runs lazily: the filter is applied only as the caller pulls items, so an empty
            // dataset yields nothing and does no work.
            if (p.IsPrivateTag)
                yield return p;
        }
    }
}
