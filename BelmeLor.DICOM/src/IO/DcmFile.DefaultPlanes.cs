namespace BelmeLor.DICOM.IO
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Repersents a DICOM Model Root which is <see cref="DcmFile"/>(<see cref="DcmFile"/>)
    /// </summary>
    /// <remarks>
    /// A <see cref="DcmFile"/> includes a DICOM file meta information and data set which is included Data Elements.
    /// </remarks>
    public partial class DcmFile : IEnumerable
    {
        /// <summary>
        /// Enumerates the three standard planes in fixed order
        /// </summary>
        /// <returns>Result enumerator</returns>
        public static IEnumerable<PlaneType> EnumDefaultPlanes()
        {
            // Fixed order: axial, then coronal, then sagittal.
            yield return PlaneType.Axial;
            yield return PlaneType.Coronal;
            yield return PlaneType.Sagittal;
        }
    }
}
