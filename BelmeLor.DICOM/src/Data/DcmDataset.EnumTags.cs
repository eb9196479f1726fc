namespace BelmeLor.DICOM.Data
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Represents <see cref="DcmDataset"/> in DICOM Data Model. a <see cref="DcmDataset"/> which is enclosed by <see cref="DcmFile"/> can holds Data Elements in it
    /// </summary>
    /// <remarks>
    /// A <see cref="DcmDataset"/> can hold zero, one, or more <see cref="DataElement"/>s inside and like an interator.
    /// </remarks>
    public partial class DcmDataset : IEnumerable
    {
        #region Public Methods

        /// <summary>
        /// Enumerates any proviate tags in Data Set
        /// </summary>
        /// <returns>Result enumerator</returns>
        public IEnumerable<DataElement> EnumPrivateTags()
        {
            // Filters the full element walk, so it yields elements in the same order as the
            // dataset's own enumeration.
            foreach (DataElement element in EnumElements())
            {
                // Only private-tag elements pass; a dataset with none yields an empty sequence.
                if (element.IsPrivateTag)
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// Eumerates sequence elements
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DataElement> EnumSequenceTags()
        {
            // Yields only sequence elements.
            foreach (DataElement element in EnumElements())
            {
                // Non-sequence elements are skipped; with no sequences the result is empty.
                if (element.IsSequenceTag)
                {
                    yield return element;
                }
            }
        }

        #endregion Public Methods
    }
}
