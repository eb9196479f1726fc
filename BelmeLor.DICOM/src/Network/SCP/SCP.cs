/*
 * Base for the provider objects that DcmConnectedClient picks per command. It keeps the socket,
 * the presentation context id, the SCU's maximum PDU length and the request command. Subclasses
 * receive complete data sets through OnReceiveDataObject and abort notices through OnAbort, and
 * Send writes replies straight to the shared socket.
 */
using System.Net.Sockets;

using BelmeLor.DICOM.Network.PDU;

namespace BelmeLor.DICOM.Network.SCP
{
    public abstract class SCP
    {
        private TcpClient? _tcpClient;
        private DcmCommand? _Command;
        private byte _PrecID;
        private uint _ScuMaxPduLen;

        /// <summary>
        /// 根據SCP來取得接收完成的資料
        /// </summary>
        /// <param name="buffer"></param>
        public abstract void OnReceiveDataObject(int clientId, byte[] buffer);

        /// <summary>
        /// 取得SCU中斷連線的通知
        /// </summary>
        public abstract void OnAbort();


        public SCP(TcpClient tcp, byte precID, uint scuMaxPduLen, DcmCommand command)
        {
            _Command = command;

            this._tcpClient = tcp;
            this._PrecID = precID;
            this.SetScuMaxPduLen(scuMaxPduLen);
        }

        protected DcmCommand? Command
        {
            get { return _Command; }
        }

        protected byte PrecID
        {
            get { return _PrecID; }
        }

        private void SetPrecID(byte value)
        {
            this._PrecID = value;
        }

        protected uint ScuMaxPduLen
        {
            get { return _ScuMaxPduLen; }
        }

        private void SetScuMaxPduLen(uint value)
        {
            this._ScuMaxPduLen = value;
        }

        /// <summary>
        /// Each fragment from enumerating the DIMSE message goes into its own P-DATA-TF with the
        /// message's transfer syntax and context id; the result is true whenever no write throws.
        /// </summary>
        protected bool Send(DcmDimse dimse)
        {
            foreach (var fragment in dimse)
            {
                PDataTF pdu = new PDataTF(new PdvItem(dimse.TransferSyntax!, dimse.PrecID, fragment));

                this.WritePdu(pdu);
            }

            return true;
        }

        /// <summary>
        /// A PDU without bytes is skipped; otherwise the whole encoding is written and flushed.
        /// </summary>
        private void WritePdu(IPDU pdu)
        {
            byte[]? buffer = pdu.Bytes;

            if (buffer == null)
                return;

            //send
            var networkStream = this._tcpClient!.GetStream();
            networkStream.Write(buffer, 0, buffer.Length);

            networkStream.Flush();
        }
    }
}
