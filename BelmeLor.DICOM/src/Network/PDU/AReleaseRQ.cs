/*
 * Represents the A-RELEASE-RQ PDU (type 0x05), which carries no data; Bytes wraps the type with a
 * four-byte zero body through PduItem.
 */
namespace BelmeLor.DICOM.Network.PDU
{
	public class AReleaseRQ : IPDU
	{
		public AReleaseRQ(){}

		public byte ID
		{
			get { return AReleaseRQ.TypeID; }
		}

		public static byte TypeID
		{
			get { return 0x05; }
		}

		public byte[] Bytes
		{
			get
			{
				PduItem item = new PduItem(AReleaseRQ.TypeID, new byte[4]);
				return item.Bytes;
			}
		}
		public void WriteLog(PduType type, LogType SndOrRcv)
		{
			NetworkLogger.Info(T._("Association Release RQ") + ": " + type.ToString() + T._(" Send") + ": " + SndOrRcv.ToString());
		}

	}
}
