/*
 * Answers a C-ECHO request. After the base SCP setup, the constructor builds a success response
 * for the request command and sends it at once, so creating the object is the whole exchange. The
 * abort and data hooks are empty because an echo carries no data set.
 */
using BelmeLor.DICOM.Common;
using System;
using System.Net.Sockets;

namespace BelmeLor.DICOM.Network.SCP
{
    public class CEchoProvider : SCP
    {
        public CEchoProvider(string callingAE, TcpClient tcp, byte precID, uint scuMaxPduLen, DcmCommand cmd)
            : base(tcp, precID, scuMaxPduLen, cmd)
        {
            try
            {
                DcmDimse dimse = CreateC_ECHO_RSP(Command, ScuMaxPduLen, precID);

                Send(dimse);
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception x)
            {
                throw new DcmException(ErrorCode.GeneralException, x);
            }
        }

        public override void OnAbort()
        {
        }

        /// <summary>
        /// delegate from pdu
        /// </summary>
        public override void OnReceiveDataObject(int clientId, byte[] buffer)
        {
        }

        /// <summary>
        /// The response copies the SOP class UID, answers the request's message id, marks no data
        /// set and reports success; no data set bytes are passed to DcmDimse.
        /// </summary>
        private DcmDimse CreateC_ECHO_RSP(DcmCommand reqCommand, uint scuMaxPduLen, byte precID)
        {
            DcmCommand rspCommand = new DcmCommand(reqCommand.TransferSyntax);

            rspCommand.AffectedSOPClassUID = reqCommand.AffectedSOPClassUID;
            rspCommand.CommandField = DcmCommand.eCommandField.CEchoRs;
            rspCommand.ResMessageID = reqCommand.ReqMessageID;

            rspCommand.DatasetType = DcmCommand.DCM_NULL;

            rspCommand.Priority = DcmCommand.ePriority.High;

            rspCommand.Status = DcmCommand.GetStatusValue(DcmCommand.eState.Success);

            rspCommand.WriteLog(T.E(482509989));

            return new DcmDimse(reqCommand.TransferSyntax, scuMaxPduLen, precID, rspCommand.Bytes, null);
        }
    }
}
