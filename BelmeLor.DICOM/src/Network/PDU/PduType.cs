/*
 * Side passed to IPDU.WriteLog, telling whether server or client logs the PDU.
 */
namespace BelmeLor.DICOM.Network.PDU
{
    public enum PduType
    {
        Server,
        Client, 
    }
}
