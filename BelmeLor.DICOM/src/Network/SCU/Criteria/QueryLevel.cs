/*
 * Query level an ICriteria reports through Level, listed from Patient to Image.
 */
namespace BelmeLor.DICOM.Network.SCU.Criteria
{
    public enum QueryLevel
    {
        Patient,
        Study,
        Series,
        Image
    }
}
