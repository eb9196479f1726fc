/*
 * Direction flag for IPDU.WriteLog, marking a PDU as sent or received.
 */
namespace BelmeLor.DICOM.Network.PDU
{
    public enum LogType
    {
        Snd, 
        Rcv
    }
}
