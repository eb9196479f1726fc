using System.Collections;
using System.Collections.Concurrent;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Data;

/// <summary>
/// Data struture represents entire dicom image.
/// All DataElements contain binary data which could be
/// already uncompressed (depends on the context).
/// </summary>
public partial class DcmDataset : IEnumerable
{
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
        foreach (var patel in EnumElements())
            if (patel.IsSequenceTag) 
                yield return patel;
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
