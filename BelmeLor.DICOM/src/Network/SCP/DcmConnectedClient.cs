/*
 * Serves one accepted TCP connection as the provider side of a DICOM association, on a task of its
 * own. Open starts Run, which reads one PDU at a time through ReadAndParserPDU. Run asks the
 * DcmServer whether to accept an association request and answers release and abort requests
 * itself. It also rebuilds P-DATA-TF fragments into whole commands and data sets. A finished
 * command picks an SCP provider through MatchSCP, and later finished data sets go to that
 * provider. Reaching the idle status invokes the close callback given by the server, which
 * unregisters the client and calls Terminate from inside the same task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

using BelmeLor.Common.Helper;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Network.PDU;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Network.SCP
{
    public class DcmConnectedClient
    {
        /// <summary>
        /// Set only once an association is accepted; ReadAndParserPDU hands this value to every
        /// PDataTF it builds.
        /// </summary>
        private DcmAssociateResult? _Result = null;
        /// <summary>
        /// Runs Run; its Id is the TaskID that the server uses as this client's key and that packet
        /// subscribers receive.
        /// </summary>
        private Task? _Task = null;

        /// <summary>
        /// The provider picked by the latest complete command; it receives later complete data sets
        /// and the abort notice.
        /// </summary>
        private SCP? _SCP = null;

        private DcmStatus _status = DcmStatus.STA_NONE;

        private readonly TcpClient _tcpClient;
        private readonly DcmServer _Server;
        /// <summary>
        /// Invoked whenever SetStatus is given the idle status; the server passes its
        /// RemoveClosedClient here.
        /// </summary>
        private Action<DcmConnectedClient>? _ClientCloseAction;

        /// <summary>
        /// Taken from the accepted request; its MaximumPduLength is passed to each provider as the
        /// SCU's limit.
        /// </summary>
        private UserInformationItem? _CallingUserInfo;
        private string? _CallingAE;

        /// <summary>
        /// Command and data-set fragments are buffered in separate maps with byte keys until a
        /// fragment buffer reports its end.
        /// </summary>
        private readonly Dictionary<byte, FragmentBuffer> _CommandFragmentDic = new Dictionary<byte, FragmentBuffer>();
        private readonly Dictionary<byte, FragmentBuffer> _DSFragmentDic = new Dictionary<byte, FragmentBuffer>();

        internal DcmConnectedClient(DcmServer server, TcpClient tcp, Action<DcmConnectedClient> clientAction)
        {
            this._Server = server;
            this._tcpClient = tcp;
            // The close callback is not assigned yet, so this status change cannot invoke it.
            this.SetStatus(DcmStatus.STA_NONE);
            this._ClientCloseAction = clientAction;

        }
        /// <summary>
        /// Valid only after Open has created the task; reading it earlier dereferences a null task
        /// and throws.
        /// </summary>
        public int TaskID
        {
            get
            {
                return this._Task!.Id;
            }
        }

        public DcmStatus Status
        {
            get
            {
                return this._status;
            }
        }
        /// <summary>
        /// Every call that sets the idle status invokes the close callback; any other status is
        /// only stored.
        /// </summary>
        private void SetStatus(DcmStatus value)
        {
            this._status = value;
            if (value.Status == DcmStatus.STA_IDLE.Status)
            {
                this._ClientCloseAction?.Invoke(this);
            }
        }

        protected DcmAssociateResult? Result
        {
            get
            {
                return this._Result;
            }
        }
        private void SetResult(DcmAssociateResult value)
        {
            this._Result = value;
        }

        /// <summary>
        /// Open starts the receive task before returning, so the client may already be idle by the
        /// time the caller sees it.
        /// </summary>
        public static DcmConnectedClient GetInstance(DcmServer server, TcpClient tcp, Action<DcmConnectedClient> closeAction)
        {
            DcmConnectedClient client = new DcmConnectedClient(server, tcp, closeAction);
            client.Open();
            return client;
        }

        /// <summary>
        /// 連線關閉
        /// </summary>
        public void Terminate()
        {
            // If the socket is still connected, an A-ABORT is sent before closing; a failed send
            // or close is ignored, and the client is disposed either way.
            if (this._tcpClient != null)
            {
                if (this._tcpClient.Connected == true)
                {
                    try
                    {
                        this.WriteProvider(new AAbort(AAbort.eSource.ServiceProvider, AAbort.eReason.ReasonNotSpecified));
                        this._tcpClient.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
                this._tcpClient.Dispose();
            }

            // Waits for the receive task to end, except when called from that task itself. That
            // happens through the close callback when Run reaches idle, and waiting there would
            // block the task on itself.
            if (this._Task != null && Task.CurrentId != this._Task.Id)
            {
                this._Task.Wait();
            }
        }

        /// <summary>
        /// 啟動連線及接收封包
        /// </summary>
        void Open()
        {
            this.SetStatus(DcmStatus.STA_AWAITING_RCV_ASS_RQ);

            // The task is stored before it starts, so Run can always read TaskID.
            this._Task = new Task(this.Run);
            this._Task.Start();
        }

        /// <summary>
        /// 拒絕連線
        /// </summary>
        /// <param name="req"></param>
        private void WriteAarj(AAssociateRQ req)
        {
            this._CallingUserInfo = new UserInformationItem(req.UserInformation);

            AAssociateRJ pdu = new AAssociateRJ(AAssociateRJ.eResult.RejectedTransient, AAssociateRJ.eSource.UserReleated, AAssociateRJ.eReason.Called_AE_Title_Not_Recognized);
            pdu.WriteLog(PduType.Server, LogType.Snd);
            this.WriteProvider(pdu);
        }

        private void WriteRelease()
        {
            AReleaseRP rp = new AReleaseRP();
            rp.WriteLog(PduType.Server, LogType.Snd);
            this.WriteProvider(rp);
        }

        /// <summary>
        /// Writes the PDU's whole encoding and flushes; a PDU with no bytes sends nothing.
        /// </summary>
        private void WriteProvider(IPDU pdu)
        {
            byte[]? buffer = pdu.Bytes;
            if (buffer == null)
                return;

            NetworkStream networkStream = this._tcpClient.GetStream();
            networkStream.Write(buffer, 0, buffer.Length);
            networkStream.Flush();
        }

        /// <summary>
        /// 接收封包
        /// </summary>
        /// <returns></returns>
        private IPDU? ReadAndParserPDU()
        {
            // Reads one PDU: a type byte, one skipped byte, a length field of
            // PduItem.BUFFER_LENGTH_SIZE bytes in PduItem.PDU_ENDIAN order, then exactly that many
            // body bytes. It returns null when the peer closes or an IOException occurs. Any other
            // failure becomes a DcmAssociationException, so Run can answer with an abort.
            NetworkStream? networkStream = null;
            try
            {
                IPDU? pdu = null;

                networkStream = _tcpClient.GetStream();

                byte type = (byte)networkStream.ReadByte();

                // An unknown type is rejected before the length or the body is read.
                if (!PduItem.IsPduItem(type))
                    throw new DcmAssociationException(ErrorCode.UnrecognizedPduType, AAbort.eSource.ServiceProvider, AAbort.eReason.UnRecognizedPDU);

                Common.SkipBytes(networkStream, 1);

                int pduLen = DcmStream.GetInteger(networkStream, PduItem.PDU_ENDIAN, PduItem.BUFFER_LENGTH_SIZE);

                if (pduLen < 0)
                    throw new DcmAssociationException(ErrorCode.ReasonNotSpecified, AAbort.eSource.ServiceProvider, AAbort.eReason.UnexpectedPDUParamter);

                const int readChunkSize = 81920;

                using (var stream = new MemoryStream())
                {
                    // The body is copied through a buffer of at most 81920 bytes; for a length of
                    // 200000 the reads ask for 81920, 81920 and then 36160 bytes.
                    byte[] chunk = new byte[Math.Min(pduLen, readChunkSize)];

                    //傳輸要同Buffer長度，不然會接收方會接收不完全。
                    int lenIndex = 0;
                    do {
                        // Each read asks only for what is still missing, so no bytes of the next
                        // PDU are consumed here.
                        int recvLen = networkStream.Read(chunk, 0, Math.Min(chunk.Length, pduLen - lenIndex));
                        // A zero-byte read means the peer closed; the stream is closed and null
                        // tells Run to stop.
                        if (recvLen == 0) {
                            networkStream.Close();
                            return null;
                        }
                        stream.Write(chunk, 0, recvLen);
                        lenIndex += recvLen;
                    } while (lenIndex != pduLen); //Buffer長度等於Buffer長度的時候表示正確傳輸

                    // Rewound so each PDU constructor parses the body from its start; A-RELEASE-RQ
                    // is built without reading it.
                    stream.Position = 0;

                    if (type == AAssociateRQ.TypeID)
                    {
                        pdu = new AAssociateRQ(stream);
                    }
                    else if (type == AReleaseRQ.TypeID)
                    {
                        pdu = new AReleaseRQ();
                    }
                    else if (type == AAbort.TypeID)
                    {
                        pdu = new AAbort(stream);
                    }
                    else if (type == PDataTF.TypeID)
                    {
                        pdu = new PDataTF(stream, this.Result!);
                    }
                }

                // A type accepted by IsPduItem but not handled above ends in the same
                // unrecognized-PDU error.
                if (pdu == null)
                    throw new DcmAssociationException(ErrorCode.UnrecognizedPduType, AAbort.eSource.ServiceProvider, AAbort.eReason.UnRecognizedPDU);

                return pdu;
            }
            catch (DcmAssociationException)
            {
                throw;
            }
            catch (IOException)
            {
                // An IOException is treated like a closed connection rather than a protocol error.
                return null;
            }
            catch (Exception ex)
            {
                NetworkLogger.Error(ex);

                throw new DcmAssociationException(ErrorCode.ReasonNotSpecified, AAbort.eSource.ServiceProvider, AAbort.eReason.ReasonNotSpecified);
            }
        }
        /// <summary>
        /// Decodes a complete command with the context's transfer syntax and builds the provider
        /// for it. C-ECHO and C-STORE requests get a provider, C-FIND and C-MOVE are only logged
        /// and give null, and any other command field aborts the association.
        /// </summary>
        private SCP? MatchSCP(int taskId, string? callingAE, byte precID, uint scuMaxPduLen, DcmTransferSyntax ts, byte[] buffer)
        {
            SCP? scp = null;
            DcmCommand? command = null;
            using (var stream = new MemoryStream(buffer))
            {
                command = new DcmCommand(ts, stream);
            }

            switch (command.CommandField)
            {
                case DcmCommand.eCommandField.CEchoRq:
                    command.WriteLog(T.E("0x94000001"));

                    scp = new CEchoProvider(callingAE!, this._tcpClient, precID, scuMaxPduLen, command);
                    break;
                case DcmCommand.eCommandField.CStoreRq:
                    command.WriteLog(T.E("0x94000000"));

                    // The server's CStoreFileReceiver is passed with its null check waived.
                    scp = new CStoreProvider(callingAE!, this._tcpClient, this._Server.CStoreFileReceiver!, precID, scuMaxPduLen, command, ts);
                    break;
                case DcmCommand.eCommandField.CFindRq:
                    command.WriteLog(T.E("CFindRq"));
                    break;
                case DcmCommand.eCommandField.CMoveRq:
                    command.WriteLog(T.E("CMoveRq"));
                    break;

                default:
                    throw new DcmAssociationException(ErrorCode.UnsupportedCommandField, AAbort.eSource.ServiceProvider, AAbort.eReason.UnexpectedPDUParamter);
            }

            return scp;
        }


        /// <summary>
        /// 建立連線並解析封包
        /// </summary>
        void Run()
        {
            // Handles PDUs in arrival order until the socket is no longer connected, a read
            // returns null, or a release or rejected request breaks the loop. Every exit path ends
            // in the idle status, which triggers the close callback.
            try
            {
                while (this._tcpClient.Connected)
                {
                    IPDU pdu = this.ReadAndParserPDU()!;

                    if (pdu == null)
                        break;
                    pdu.WriteLog(PduType.Server, LogType.Rcv);
                    // Subscribers are notified before the PDU is handled; NotifyReceivePacket is
                    // async void, so this call does not wait for all handlers to finish.
                    DcmServer.NotifyReceivePacket(this, pdu);

                    byte val = pdu.ID;

                    if (val == AAssociateRQ.TypeID)
                    {
                        NetworkLogger.Info(T.E("0x94000002"));
                        AAssociateRQ rq = pdu as AAssociateRQ;
                        // The server checks the called and calling AE titles. Only an accept
                        // stores the caller's AE, user information and negotiated result and moves
                        // to the established status.
                        IPDU? resPdu = this._Server.GetAAssociateResponce(rq!);
                        if (resPdu is AAssociateAC)
                        {
                            this._CallingUserInfo = new UserInformationItem(rq.UserInformation);
                            this._CallingAE = rq.CallingAE?.Trim();
                            this.SetResult(new DcmAssociateResult(rq, resPdu as AAssociateAC));
                            this.SetStatus(DcmStatus.STA_ASS_ESTABLISHED);
                        }

                        resPdu.WriteLog(PduType.Server, LogType.Snd);
                        this.WriteProvider(resPdu);

                        // A reject is written first; the idle status after the loop then removes
                        // the client.
                        if (!(resPdu is AAssociateAC))
                        {
                            this._tcpClient.Close();
                            break;
                        }
                    }
                    else if (val == AReleaseRQ.TypeID)
                    {
                        NetworkLogger.Info(T.E("0x94000003"));

                        // The status goes to awaiting-response, the A-RELEASE-RP is sent, the
                        // status goes to terminating, and then the connection is closed.
                        this.SetStatus(DcmStatus.STA_AWAITING_SND_ASS_RP);
                        this.WriteRelease();

                        this.SetStatus(DcmStatus.STA_ASS_TERMINATING);
                        this._tcpClient.Close();
                        break;
                    }
                    else if (val == AAbort.TypeID)
                    {
                        NetworkLogger.Info(T.E("0x94000004"));

                        // The current provider, if there is one, is notified before the socket
                        // closes.
                        if (this._SCP != null)
                            this._SCP.OnAbort();

                        this._tcpClient.Close();

                        // Setting idle here already runs the close callback; the loop then ends
                        // because the socket is closed, and idle is set again after the loop.
                        this.SetStatus(DcmStatus.STA_IDLE);
                    }
                    else if (val == PDataTF.TypeID)
                    {
                        PDataTF tf = pdu as PDataTF;
                        foreach (var items in tf!.PdvItems)
                        {
                            foreach (var item in items.Value)
                            {
                                PdvFragment fragment = item.Fragment;
                                FragmentBuffer fragmentBuffer = null!;
                                if (fragment.IsCommnad)
                                {
                                    // Update returns the fragment buffer this item belongs to,
                                    // kept in the command map or the data-set map.
                                    fragmentBuffer = _CommandFragmentDic.Update(item);
                                }
                                else
                                {
                                    fragmentBuffer = _DSFragmentDic.Update(item);
                                }


                                // Nothing is dispatched until a buffer reports its end. A complete
                                // command replaces the current provider, and a complete data set
                                // goes to the provider chosen by the last complete command.
                                if (fragmentBuffer.IsEnd() == true)
                                {
                                    if (fragment.IsCommnad)
                                    {
                                        // The SCU's maximum PDU length comes from the user
                                        // information of the accepted request.
                                        this._SCP = this.MatchSCP(this.TaskID, this._CallingAE, item.PreConID, this._CallingUserInfo!.MaximumPduLength, item.TransferSyntax!, fragmentBuffer.Toarray());
                                    }
                                    else
                                    {
                                        this._SCP!.OnReceiveDataObject(this.TaskID, fragmentBuffer.Toarray());
                                    }
                                }
                            }
                        }
                    }
                }

                this.SetStatus(DcmStatus.STA_IDLE);
            }
            catch (DcmAssociationException castEx)
            {
                // While still connected, the error is answered on the wire and then the socket is
                // closed; a failed send is ignored. The answer is an A-ASSOCIATE-RJ when the
                // exception's type is the reject PDU type, otherwise an A-ABORT with the
                // exception's source and reason.
                NetworkLogger.Error(T.E("0x94021FFA"), castEx);

                if (this._tcpClient.Connected == true)
                {
                    //TcpClient Open & Send Provider Report
                    try
                    {
                        IPDU? pdu = null;
                        if (castEx.Type == AAssociateRJ.TypeID) //AAssociateRj
                        {
                            pdu = new AAssociateRJ(castEx.RejctResult, castEx.RejctSource, castEx.RejctReason);
                        }
                        else
                        {
                            pdu = new AAbort(castEx.AbortSource, castEx.AbortReason);
                        }
                        this.WriteProvider(pdu);
                        this._tcpClient.Close();
                    }
                    catch (Exception) { }
                }
                this.SetStatus(DcmStatus.STA_IDLE);
            }
            catch (SocketException sockEx) //Cancel Nlar listen
            {
                // Socket errors with code 10004 end the client without being logged.
                if (sockEx.ErrorCode != 10004)
                {
                    NetworkLogger.Error(sockEx);
                }
                this.SetStatus(DcmStatus.STA_IDLE);
            }
            catch (Exception ex)
            {
                NetworkLogger.Error(ex);
                this.SetStatus(DcmStatus.STA_IDLE);
            }
        }
    }
}
