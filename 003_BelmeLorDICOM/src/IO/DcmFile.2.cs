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
        /// Anatomical viewing planes; EnumPlanes relies on these members to list every plane.
        /// </summary>
        public enum PlaneType
        {
            Axial,
            Coronal,
            Sagittal,
        }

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

        /// <summary>
        /// Enumerates every defined plane type
        /// </summary>
        /// <returns>Result enumerator</returns>
        public static IEnumerable<PlaneType> EnumPlanes()
        {
            // Follows the declared enum values, so a newly added plane shows up here but not in
            // EnumDefaultPlanes.
            foreach (PlaneType plane in Enum.GetValues(typeof(PlaneType)).Cast<PlaneType>())
            {
                // Yields in ascending numeric order of the values, which matches declaration order
                // here.
                yield return plane;
            }
        }
    }
}
