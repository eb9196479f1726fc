/*
 * Serves one C-STORE request. The constructor records the calling AE title, the file receiver, the
 * negotiated transfer syntax and identifiers from the request command. When the data set bytes
 * later arrive through OnReceiveDataObject, they are loaded into a DcmFile and handed to the
 * receiver. A C-STORE response carrying success or failure is then sent, whether or not loading
 * and delivery succeeded.
 */
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using System;
using System.IO;
using System.Net.Sockets;

namespace BelmeLor.DICOM.Network.SCP
{
    public class CStoreProvider : SCP
    {

        private string _originatorAE;
        /// <summary>
        /// AE_Title of C-STORE-Request provider.
        /// </summary>
        public string OriginatorAE
        {
            get { return _originatorAE; }
        }

        private void SetOriginatorAE(string originatorAE) { _originatorAE = originatorAE; }
        private ushort? _originatorMessageId;

        /// <summary>
        /// Message id of C-STORE-Request
        /// </summary>
        public ushort? OriginatorMessageID
        {
            get { return this._originatorMessageId; }
        }

        private void SetOriginatorMessageID(ushort? messageId) { this._originatorMessageId = messageId; }

        private string _affectedSopClassUid;

        private string _affectedSopInstanceUid;

        /// <summary>
        /// negotiated Transfer syntax
        /// </summary>
        private DcmTransferSyntax _transferSyntax;

        private readonly CStoreFilerReceiver _fileReceiver;
        private readonly string _callingAE;
        public CStoreProvider(string callingAE, TcpClient tcp, CStoreFilerReceiver fileReceiver, byte precID, uint maxPduLen, DcmCommand cmd, DcmTransferSyntax transferSyntax)
            : base(tcp, precID, maxPduLen, cmd)
        {

            this._callingAE = callingAE;
            this._fileReceiver = fileReceiver;
            this._transferSyntax = transferSyntax;



            DataElement element = null;
            // Both elements are optional in the request, so the properties stay null when absent.
            element = cmd[0x0000, 0x1010];
            if (element != null) this.SetOriginatorAE(element.GetString());     // optional
            element = cmd[0x0000, 0x1011];
            if (element != null) this.SetOriginatorMessageID(element.GetUShort());     // optional
            this._affectedSopClassUid = cmd.AffectedSOPClassUID;
            this._affectedSopInstanceUid = cmd.AffectedSOPInstanceUID;

        }

        public override void OnAbort()
        {
        }

        /// <summary>
        /// delegate from pdu
        /// 
        /// create Data object by buffer, and external delegate call.
        /// </summary>
        /// <param name="buffer"></param>
        public override async void OnReceiveDataObject(int clientId, byte[] buffer)
        {
            DcmCommand.eState state = DcmCommand.eState.Success;
            try
            {
                using (MemoryStream input = new MemoryStream(buffer))
                {
                    DcmDictionary.Instance();
                    // File meta information is built from the negotiated transfer syntax, the
                    // request's SOP class and instance UIDs and the Implementation values; the
                    // received buffer is then loaded into it.
                    DcmFile file = new DcmFile(new FileMetaInfo(_transferSyntax, _affectedSopClassUid, _affectedSopInstanceUid, Implementation.ClassUID, Implementation.Version));
                    file.Load(input);
                    NetworkLogger.Info(T.E(482509957) + file.SOPInstanceUID);

                    // The receiver gets the association's calling AE title, not OriginatorAE.
                    await _fileReceiver.OnFileReceiveAync(clientId, _callingAE, OriginatorMessageID, file);

                }
            }
            catch (DcmException x)
            {
                NetworkLogger.Error(T.E(482509946), x);
                // Any DcmException or other exception during loading or delivery turns the status
                // to Failure; the status stays Success only if the whole block completed.
                state = DcmCommand.eState.Failure;
            }
            catch (Exception x)
            {
                NetworkLogger.Error(T.E(482509909), x);
                state = DcmCommand.eState.Failure;// C-STORE status value
            }
            try
            {

                // Runs after either outcome, so the requester always gets a response with the
                // resulting status; a failure while sending is only logged.
                DcmDimse response = CreateResponse(Command, this._affectedSopInstanceUid, ScuMaxPduLen, PrecID, DcmCommand.GetStatusValue(state));
                Send(response);
            }
            catch (DcmException x)
            {
                NetworkLogger.Error(T.E(482509873), x);
            }
            catch (Exception x)
            {
                NetworkLogger.Error(T.E(482510330), x);
            }
        }
        /// <summary>
        /// Like the echo response, but it also carries the affected SOP instance UID and the given
        /// status, and sets no priority.
        /// </summary>
        private DcmDimse CreateResponse(DcmCommand reqCommand, string affectSOPInstanceUID, uint scuMaxPduLen, byte precID, ushort status)
        {
            DcmCommand rspCommand = new DcmCommand(reqCommand.TransferSyntax);

            rspCommand.AffectedSOPClassUID = reqCommand.AffectedSOPClassUID;
            rspCommand.CommandField = DcmCommand.eCommandField.CStoreRs;
            rspCommand.ResMessageID = reqCommand.ReqMessageID;

            rspCommand.DatasetType = DcmCommand.DCM_NULL;

            rspCommand.AffectedSOPInstanceUID = affectSOPInstanceUID;
            rspCommand.Status = status;

            rspCommand.WriteLog(T.E(482510248));

            return new DcmDimse(reqCommand.TransferSyntax, scuMaxPduLen, precID, rspCommand.Bytes, null);
        }
    }
}
