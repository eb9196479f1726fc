/*
 * Represents the A-RELEASE-RP PDU (type 0x06). Outgoing replies serialise as the type with a
 * four-byte zero body, and the stream constructor just keeps the received bytes.
 */
namespace BelmeLor.DICOM.Network.PDU
{
	public class AReleaseRP : IPDU
	{
		private byte[] data;

		public AReleaseRP()
		{}
		
		public AReleaseRP(System.IO.Stream input)
		{
			this.data = new byte[input.Length];
			input.Read(this.data, 0, this.data.Length);
		}

		public byte ID
		{
			get { return AReleaseRP.TypeID; }
		}

		public static byte TypeID
		{
			get { return 0x06; }
		}

		public byte[] Bytes
		{
			get
			{
				PduItem item = new PduItem(AReleaseRP.TypeID, new byte[4]);
				return item.Bytes;
			}
		}

		public void WriteLog(PduType type, LogType SndOrRcv)
		{
			NetworkLogger.Info(T._("Association Release RP") + ": " + type.ToString() + T._(" Send") + ": " + SndOrRcv.ToString());
		}
	}
}
