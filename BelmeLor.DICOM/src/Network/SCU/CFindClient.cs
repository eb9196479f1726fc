/*
 * Runs a single C-FIND query. Run opens an association that offers only the C-FIND SOP class,
 * sends one request built from the criteria, and then blocks on a ManualResetEvent. Three handlers
 * share that event and the run's Status and ErrorString. The receive handler collects each match
 * into Response and ends the wait on a non-pending status. The abort handler ends it with
 * State.Abort, and the cancel handler sends a C-CANCEL and closes the association. The handlers
 * are attached before Connect, and the criteria get the accepted transfer syntax before the
 * request is built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;

using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Network.SCU.Criteria;
using BelmeLor.DICOM.Network.PDU;
using BelmeLor.DICOM.Common;

namespace BelmeLor.DICOM.Network.SCU
{
    public class CFindClient : SCU
    {
        /// <summary>
        /// Every dataset received is appended here in arrival order. Run never clears it, so a
        /// second run on the same instance adds to the first run's results.
        /// </summary>
        private List<DcmDataset> response = null;
        private ICriteria criteria;

        public CFindClient(string server, int port, string callingAE, string calledAE, ICriteria criteria)
            : base(server, port, callingAE, calledAE)
        {
            EnableCancel = true;
            this.criteria = criteria;
            this.Response = new List<DcmDataset>();
        }

        public List<DcmDataset> Response
        {
            get { return response; }
            private set { response = value; }
        }

        protected override void Run()
        {
            this.Status = State.Running;

            //Run association         
            AAssociateRQ associateRQ = CreateAssociateRQ();

            try
            {
                using ManualResetEvent WaitAssociationCompletedEvent = new ManualResetEvent(false);

                using (DcmClient client = new DcmClient(this.Server, this.Port, associateRQ))
                {
                    // One message ID is drawn per run and shared by the request and the cancel
                    // handler, so the C-CANCEL names the same request the server is answering.
                    ushort MessageID = this.GetNewMessageID();

                    // An abort releases Run with State.Abort, and the error text is the source and
                    // reason joined by " - ".
                    client.AbortHandle += delegate(AAbort.eSource source, AAbort.eReason reason)
                    {
                        this.Status = State.Abort;
                        this.ErrorString = string.Format("{0} - {1}", source.ToString(), reason.ToString());
                        WaitAssociationCompletedEvent.Set();
                    };

                    // Cancelling acts only once the association and its C-FIND context have been
                    // accepted; before that it does nothing. Any exception is logged and swallowed
                    // inside the handler.
                    this.OnCancelHande += delegate
                    {
                        try
                        {
                            if (client != null)
                            {
                                DcmAssociateResult Result = client.Result;

                                if (Result != null && Result.Status == DcmAssociateResult.StatusCode.Accpeted)
                                {
                                    DcmAcceptedPresentationContext acceptedPresentationContext = client.Result[DcmUID.CFindSOP.UID];
                                    if (acceptedPresentationContext != null)
                                    {
                                        // After the C-CANCEL the association is closed and Run is
                                        // released with no final status from the peer, so Status
                                        // keeps the value it had, normally Running.
                                        client.Cancel(MessageID, Result.MaxPduLength, acceptedPresentationContext.ID);
                                        client.Close();
                                        WaitAssociationCompletedEvent.Set();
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
                        DcmTransferSyntax transferSyntax = client.Result.GeTransferSyntax(PresentationContextID);

                        if (flag == PdvFragment.HeaderControlTyte.Cmd)
                        {
                            //Log command
                            using (MemoryStream ms = new MemoryStream(bytes))
                            {
                                DcmCommand command = DcmCommand.CreateReqCommnad(transferSyntax, ms);
                                command.WriteLog("Recieve Command");
                                // if pending continue
                                DcmCommand.eState responseStatus = DcmCommand.GetStatus(command);
                                // Pending statuses come with matches and mean more are on the way.
                                // Any other status ends the query; only a success status marks the
                                // run Success, failure and cancel statuses mark it Fail.
                                if (responseStatus != DcmCommand.eState.Pending)
                                {
                                    NetworkLogger.Info("CFIND.SCU Complete: Request status returned " + responseStatus);
                                    this.Status = responseStatus == DcmCommand.eState.Success ? State.Success : State.Fail;
                                    WaitAssociationCompletedEvent.Set();
                                }
                            }
                        }
                        else
                        {
                            using (MemoryStream ms = new MemoryStream(bytes))
                            {
                                // Each data fragment is parsed as one match and kept, even when it
                                // takes the count past MaxResult.
                                DcmDataset dcmdata = new DcmDataset(transferSyntax, ms);
                                this.Response.Add(dcmdata);

                                StringBuilder SB = new StringBuilder("CFind Response:\r\n");
                                SB.AppendLine();

                                foreach (DataElement element in dcmdata)
                                {
                                    SB.AppendLine(string.Format("{0}", element.ToString()));
                                }

                                NetworkLogger.Info(SB.ToString());
                            }

                            //if meet max result send cancel
                            if (this.Response.Count >= this.criteria.MaxResult)
                            {
                                // With MaxResult 50, the 50th dataset triggers the cancel. Any
                                // dataset that arrives before the server stops is still added and
                                // calls Cancel again, because the check is >=.
                                Cancel();
                            }
                        }
                    };

                    // The handlers are attached before Connect so they are in place for every
                    // response, and client.Result is read only after Connect returns.
                    client.Connect();

                    // Check connection
                    if (client.Result.Status == DcmAssociateResult.StatusCode.Accpeted)
                    {
                        DcmAcceptedPresentationContext acceptedPresentationContext = client.Result[DcmUID.CFindSOP.UID];
                        if (acceptedPresentationContext == null)
                        {
                            this.Status = State.Fail;
                            this.ErrorString = string.Format("Associate with Remote AE {0} is invalid for CFind command.", this.CalledAE);
                        }
                        else
                        {
                            // The accepted syntax is handed to the criteria before
                            // CreateCFindRQDimse reads criteria.Bytes, so the identifier is taken
                            // only after the syntax is known.
                            this.criteria.TransferSyntax = acceptedPresentationContext.TransferSyntax;
                            this.criteria.WriteLog();

                            DcmDimse cfindRQ = CreateCFindRQDimse(MessageID, client.Result.MaxPduLength, acceptedPresentationContext);

                            // For findscu only send one rq.
                            client.Send(cfindRQ);
                            // Blocks with no timeout until a final status, an abort or the cancel
                            // handler sets the event.
                            WaitAssociationCompletedEvent.WaitOne();
                        }
                    }
                    else
                    {
                        this.ErrorString = string.Format("Invalid associate result {0}.", client.Result.ErrorString);
                        this.Status = State.Fail;
                    }
                }
            } 
            catch (DcmException)
            {
                // A DcmException keeps its own type and error code, while any other exception is
                // wrapped as ErrorCode.GeneralException. Both paths mark the run Fail before
                // throwing.
                Status = State.Fail;
                throw;
            }
            catch (System.Exception e) 
            {
                Status = State.Fail;
                throw new DcmException(ErrorCode.GeneralException, e);          
            }
            finally 
            {
                this.IsRunnig = false;
            }
        }
    
        private AAssociateRQ CreateAssociateRQ()
        {
            AAssociateRQ result = new AAssociateRQ(this.CallingAE, this.CalledAE);

            // Only Implicit VR Little Endian is offered, so the peer can accept the C-FIND context
            // only with that syntax.
            DcmTransferSyntax ts = DcmTransferSyntax.GetInstance(DcmUID.ImplicitVRLittleEndian.UID);
            DcmPresentationContext pc = new DcmPresentationContext(DcmUID.CFindSOP);
            pc.TransferSyntaxs.Add(ts);
            result.Add(pc);

            return result;
        }

        private DcmDimse CreateCFindRQDimse(ushort MessageID, uint maxCmdLength, DcmAcceptedPresentationContext pc)
        {
            // The command and the criteria identifier are both given the accepted syntax and
            // context ID, with the peer's maximum PDU length passed as the length limit.
            DcmCommand cfindRQCommand = DcmCommand.CreateReqCommnad(pc.TransferSyntax, MessageID, DcmCommand.eCommandField.CFindRq, 
                DcmUID.CFindSOP, DcmCommand.ePriority.Medium, true);
            cfindRQCommand.WriteLog("Request Command");

            return new DcmDimse(pc.TransferSyntax, maxCmdLength, pc.ID, cfindRQCommand.Bytes, criteria.Bytes);
        }
    }
}
