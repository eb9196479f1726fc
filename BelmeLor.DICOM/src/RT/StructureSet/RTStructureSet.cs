/*
 * Yields the slice locations found in a structure-set file and the contours stored under one slice
 * location, both as lazy sequences built on each call.
 */
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT.Lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace BelmeLor.DICOM.RT.StructureSet
{
    public partial class RTStructureSet
    {
        public static IEnumerable<string> SliceLocations(DcmFile dcmFile)
        {
            // Since this is an iterator, the exception is raised on the first MoveNext, not at the
            // call itself.
            if (dcmFile == null) throw new ArgumentNullException();
            if (dcmFile.TargetStructure == null) yield break;
            foreach (var t in RTStructureSet.CreateStructureSetList(dcmFile).Select(dcm => dcm.TargetStructure.Slices.SliceLocation))
                yield return t;
        }

        public IEnumerable<RTContour> ContourPoints(string sliceLocation)
        {
            List<RTContour> contours = this.Slices.GetValueOrDefault<string, List<RTContour>>(sliceLocation);
            // An unknown slice location gives null here, so the caller gets an empty sequence
            // instead of an exception.
            if (contours == null) yield break;
            foreach (RTContour contour in contours)
                yield return contour;
        }
    }
}
