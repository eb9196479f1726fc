using System;
using System.Collections;

namespace BelmeLor.DICOM.IO;

/// <summary>
/// Represents DICOM file.
/// Instances of this class could be cached into the structure of
/// 'DicomFileDBFactory'.
/// </summary>
public partial class DcmFile : IEnumerable   
{
    /// <summary>
    /// Enumerates the planes Axial, Coronal and Sagittal in this order.
    /// </summary>
    public static IEnumerable<PlaneType> EnumStandardPlanes()
    {
        // This order is fixed here and does not depend on how PlaneType declares or numbers its
        // members.
        yield return PlaneType.Axial;
        yield return PlaneType.Coronal;
        yield return PlaneType.Sagittal;
    }

    /// <summary>
    /// Enumerates PlaneType: Axial, Coronal, Sagittal.
    /// </summary>
    public static IEnumerable<PlaneType> EnumPlanes() 
    {
        // Enum.GetValues returns every member sorted by underlying value, so the order and count
        // follow the enum declaration, not the three standard planes.
        var arr = (PlaneType[])Enum.GetValues(typeof(PlaneType));
        foreach (var pt in arr)
            yield return pt;
    } 
}
