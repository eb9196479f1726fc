using System.Collections.Generic;
using BelmeLor.DICOM.IO;
namespace BelmeLor.DICOM.RT
{
    public partial class DicomRT
    {
        /// <summary>
        /// Yields the per-type file lists in a fixed order: Modality, Plan, Structure, Dose, Image.
        /// </summary>
        public IEnumerable<List<DcmFile>> FileLists()
        {
            yield return this.Modality;
            yield return this.Plan;
            yield return this.Structure;
            yield return this.Dose;
            yield return this.Image;
        }

        /// <summary>
        /// Flattens every list from FileLists into one sequence, keeping the order of FileLists and the
        /// order within each list.
        /// </summary>
        public IEnumerable<DcmFile> All()
        {
            foreach (List<DcmFile> f in this.FileLists())
                foreach (DcmFile df in f)
                    yield return df;
        }       
    }
}
