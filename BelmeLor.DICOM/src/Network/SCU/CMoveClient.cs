/*
 * Runs one C-MOVE request, which asks the peer to send the matching instances to a destination AE,
 * and tracks the move's progress. Run offers only the C-MOVE SOP class and sends the request from
 * the criteria with the destination AE added to the command. It then blocks until the receive,
 * abort or cancel handler sets the shared event. Each command response updates the MoveResult
 * counters and is passed to MoveResponseChangeHandle subscribers, and a non-pending status sets
 * the final Status. Data fragments from the peer are ignored.
 */
using System;
using System.Threading;
using System.IO;

using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Network.SCU.Criteria;
using BelmeLor.DICOM.Network.PDU;
using BelmeLor.DICOM.Common;

namespace BelmeLor.DICOM.Network.SCU
{
    public class CMoveClient : SCU
    {
        public delegate void MoveResponseChangeHandler(MoveResult response);

        /// <summary>
        /// Holds the sub-operation counts and raw status of the latest C-MOVE response. Because it
        /// is a struct, Result and each handler call hand out a copy, so a subscriber's value does
        /// not change with later responses.
        /// </summary>
        public struct MoveResult
        {
            private int remaining;
            private int completed;
            private int failed;
            private int warning;
            private ushort status;

            public int Remaining
            {
                readonly get { return remaining; }
                set { remaining = value; }
            }

            public int Completed
            {
                readonly get { return completed; }
                set { completed = value; }
            }

            public int Failed
            {
                readonly get { return failed; }
                set { failed = value; }
            }

            public int Warning
            {
                readonly get { return warning; }
                set { warning = value; }
            }

            public ushort Status
            {
                readonly get { return status; }
                set { status = value; }
            }

            /// <summary>
            /// Total counts every sub-operation and Done counts those no longer remaining. For
            /// example, Remaining 3, Completed 5, Failed 1 and Warning 1 give Total 10 and Done 7.
            /// </summary>
            public int Total
            {
                get { return this.Remaining + this.Completed + this.Failed + this.Warning; }
            }

            public int Done
            {
                get { return this.Total - this.Remaining; }
            }

        }

        private ushort messageID;

        /// <summary>
        /// Replaced with a new ID when the request is built and read again by the cancel handler,
        /// so the C-CANCEL names the request actually sent.
        /// </summary>
        public ushort MessageID
        {
            get { return this.messageID; }
            private set { this.messageID = value; }
        }

        /// <summary>
        /// Backing delegate for MoveResponseChangeHandle, invoked from the receive handler after
        /// each command response.
        /// </summary>
        private MoveResponseChangeHandler hander;

        public event MoveResponseChangeHandler MoveResponseChangeHandle
        {
            add { this.hander += value; }
            remove { this.hander -= value; }
        }

        /// <summary>
        /// Updated in place by the receive handler; the Result property only returns a copy of it.
        /// </summary>
        private MoveResult result;

        public MoveResult Result
        {
            get { return result; }
        }

        private ICriteria criteria;

        /// <summary>
        /// The AE title put in the request as the move destination. The first constructor uses the
        /// calling AE, so the instances are sent to this client's own AE.
        /// </summary>
        private string destAE;

        public CMoveClient(string server, int port, string callingAE, string calledAE, ICriteria criteria)
            : base(server, port, callingAE, calledAE)
        {
            this.EnableCancel = true;
            this.criteria = criteria;
            this.destAE = callingAE;

            this.MessageID = this.GetNewMessageID();
        }

        public CMoveClient(string server, int port, string callingAE, string calledAE, string destAE, ICriteria criteria)
            : base(server, port, callingAE, calledAE)
        {
            this.EnableCancel = true;
            this.criteria = criteria;
            this.destAE = destAE;

            this.MessageID = this.GetNewMessageID();
        }
     
        protected override void Run() 
        {
            this.Status = State.Running;
            // Set by the handlers to release Run, and disposed in finally.
            ManualResetEvent waitAssociationCompletedEvent = new ManualResetEvent(false);

            try
            {
                this.criteria.WriteLog();

                //Run association         
                AAssociateRQ associateRQ = CreateAssociateRQ();

                using (DcmClient client = new DcmClient(this.Server, this.Port, associateRQ))
                {
                    // Cancelling acts only once the association and its C-MOVE context have been
                    // accepted. It sends a C-CANCEL with MessageID, closes the association and
                    // releases Run, and it logs any exception instead of throwing it.
                    this.OnCancelHande += delegate 
                    {
                        try
                        {
                            if (client != null)
                            {
                                DcmAssociateResult Result = client.Result;

                                if (Result != null && Result.Status == DcmAssociateResult.StatusCode.Accpeted)
                                {
                                    DcmAcceptedPresentationContext acceptedPresentationContext = client.Result[DcmUID.CMoveSOP.UID];
                                    if (acceptedPresentationContext != null)
                                    {
                                        client.Cancel(MessageID, Result.MaxPduLength, acceptedPresentationContext.ID);
                                        client.Close();
                                        waitAssociationCompletedEvent.Set();
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            NetworkLogger.Info(e.Message);
                        }
                    };

                    client.DimeseRcvHandle += delegate(PdvFragment.HeaderControlTyte flag, byte PresentationContextID, byte[] bytes)
                    {
                        if (flag == PdvFragment.HeaderControlTyte.Cmd)
                        {
                            try
                            {
                                // Decoded with the syntax negotiated for the fragment's context
                                // ID.
                                DcmCommand command = DcmCommand.CreateReqCommnad(client.Result.GeTransferSyntax(PresentationContextID), 
                                    new MemoryStream(bytes));
                                command.WriteLog("Move Response");

                                DcmCommand.eState state = DcmCommand.GetStatus(command);
                                // On a Failure response the four counts keep the values from the
                                // previous response, while Status always takes the new raw status.
                                if (state != DcmCommand.eState.Failure)
                                {
                                    this.result.Remaining = this.CalcResultValue(command, 0x1020);
                                    this.result.Completed = this.CalcResultValue(command, 0x1021);
                                    this.result.Failed = this.CalcResultValue(command, 0x1022);
                                    this.result.Warning = this.CalcResultValue(command, 0x1023);
                                }
                                this.result.Status = command.Status;

                                // Subscribers are called for every command response, pending or
                                // final, before the run's Status is set.
                                if (this.hander != null) this.hander(this.result);

                                if (state != DcmCommand.eState.Pending)
                                {
                                    if (state == DcmCommand.eState.Success)
                                    {
                                        this.Status = State.Success;
                                    }
                                    else if (state == DcmCommand.eState.Failure)
                                    {
                                        this.Status = State.Fail;

                                        // On failure the command's (0000,0902) element, when it is
                                        // present with a value, becomes ErrorString.
                                        DataElement dataElement = command[0, 0x0902];
                                        if (dataElement != null && dataElement.HasValue)
                                        {
                                            this.ErrorString = dataElement.GetString();
                                        }
                                    }
                                    else if (state == DcmCommand.eState.Warning)
                                    {
                                        this.Status = State.Warning;
                                    }
                                    else 
                                    {
                                        // Any other non-pending state also gives State.Fail.
                                        this.Status = State.Fail;
                                    }
                                    waitAssociationCompletedEvent.Set();
                                }
                            }
                            catch (Exception e)
                            {
                                // A response that cannot be parsed fails the run and releases the
                                // wait, so Run is not left blocked.
                                this.Status = State.Fail;
                                this.ErrorString = e.Message;
                                waitAssociationCompletedEvent.Set();
                            }
                        }
                    };

                    client.AbortHandle += delegate(AAbort.eSource source, AAbort.eReason reason)
                    {
                        this.Status = State.Abort;
                        this.ErrorString = string.Format("{0} - {1}", source.ToString(), reason.ToString());
                        waitAssociationCompletedEvent.Set();
                    };

                    client.Connect();

                    // Check connection
                    if (client.Result.Status == DcmAssociateResult.StatusCode.Accpeted)
                    {
                        DcmAcceptedPresentationContext acceptedPresentationContext = client.Result[DcmUID.CMoveSOP.UID];
                        if (acceptedPresentationContext == null)
                        {
                            // Without an accepted C-MOVE context no request is sent, and the run
                            // ends through the exception handlers below.
                            throw new DcmAssociationException(ErrorCode.InvalidAcceptedPresentationContext, "Invalid accept presentation context.");
                        }

                        // The accepted syntax reaches the criteria before CreateCMoveRQDimse reads
                        // criteria.Bytes.
                        this.criteria.TransferSyntax = acceptedPresentationContext.TransferSyntax;

                        DcmDimse cmoveRQ = this.CreateCMoveRQDimse(this.MessageID, client.Result.MaxPduLength, acceptedPresentationContext);

                        client.Send(cmoveRQ);
                        // There is no timeout: Run stays here until a final response, a parse
                        // error, an abort or the cancel handler sets the event.
                        waitAssociationCompletedEvent.WaitOne();
                    }
                    else
                    {
                        this.ErrorString = string.Format("Invalid associate result {0}.", client.Result.ErrorString);
                        this.Status = State.Fail;
                    }
                }
            }
            catch (DcmException e)
            {
                // A DcmException is logged and not rethrown, so the caller learns of the failure
                // only from Status and ErrorString. Any other exception is wrapped as
                // ErrorCode.InvalidData and thrown.
                this.ErrorString = e.Message;
                this.Status = State.Fail;

                NetworkLogger.Error(e);
            }
            catch (System.Exception e)
            {
                this.ErrorString = e.Message;
                this.Status = State.Fail;

                throw new DcmException(ErrorCode.InvalidData, e);
            }
            finally
            {
                // The event is disposed after the client's using block has ended, and IsRunnig is
                // cleared on every path.
                waitAssociationCompletedEvent.Dispose();
                this.IsRunnig = false;
            }
        }

        /// <summary>
        /// Reads a command-group count element as an unsigned 16-bit value. A missing or valueless
        /// element counts as 0, so a response without the remaining count shows Remaining 0.
        /// </summary>
        private int CalcResultValue(DcmCommand command, ushort tag)
        {
            DataElement dataElement = command[0, tag];
            if (dataElement == null || !dataElement.HasValue)
                return 0;

            return dataElement.GetUShort();
        }

        private AAssociateRQ CreateAssociateRQ()
        {
            AAssociateRQ result = new AAssociateRQ(this.CallingAE, this.CalledAE);

            // Only Implicit VR Little Endian is offered for C-MOVE, so the peer can accept the
            // context only with that syntax.
            DcmTransferSyntax ts = DcmTransferSyntax.GetInstance(DcmUID.ImplicitVRLittleEndian.UID);
            DcmPresentationContext pc = new DcmPresentationContext(DcmUID.CMoveSOP);
            pc.TransferSyntaxs.Add(ts);
            result.Add(pc);

            return result;
        }

        private DcmDimse CreateCMoveRQDimse(ushort MessageID, uint maxCmdLength, DcmAcceptedPresentationContext pc)
        {
            // A fresh message ID is taken here and stored in MessageID, and both the request and
            // any later C-CANCEL use that stored value.
            this.MessageID = this.GetNewMessageID();
            DcmCommand cmd = DcmCommand.CreateReqCommnad(pc.TransferSyntax, this.MessageID, DcmCommand.eCommandField.CMoveRq, 
                DcmUID.CMoveSOP, DcmCommand.ePriority.Medium, true);
            // The destination AE is added to the command as element (0000,0600), encoded with the
            // default syntax.
            cmd.Add(new DataElement(0x0000, 0x0600, DcmTransferSyntax.Default, this.destAE));

            cmd.WriteLog("Request Command");

            // The command and the identifier share the accepted syntax and context ID, with the
            // peer's maximum PDU length passed along.
            return new DcmDimse(pc.TransferSyntax, maxCmdLength, pc.ID, cmd.Bytes, this.criteria.Bytes);
        }
    }
}
