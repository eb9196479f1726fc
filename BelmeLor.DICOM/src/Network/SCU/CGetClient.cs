/*
 * Runs one C-GET retrieval. Run proposes the C-GET SOP class together with MR and CT image
 * storage, each in three transfer syntaxes. It then sends the request built from the criteria and
 * waits until the receive or abort handler sets the shared event. On the same association the peer
 * sends store sub-operation requests. The receive handler keeps each request, adds the dataset
 * that follows to Response, and answers it with a successful C-STORE response. A C-GET response
 * with a non-pending status sets the final Status and ends the wait.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;

using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Network.SCU.Criteria;
using BelmeLor.DICOM.Network.PDU;

namespace BelmeLor.DICOM.Network.SCU
{
    public class CGetClient : SCU
    {
        private ICriteria criteria;
        /// <summary>
        /// Drawn once in the constructor, so every Run of this instance sends the same message ID.
        /// </summary>
        private ushort messageID;
        /// <summary>
        /// Collects every dataset that arrives, in arrival order, across all runs of this instance,
        /// because Run never clears it.
        /// </summary>
        private List<DcmDataset> response = null;

        public CGetClient(string server, int port, string callingAE, string calledAE, ICriteria criteria, string storeFolder)
            : base(server, port, callingAE, calledAE)
        {
            this.criteria = criteria;
            this.MessageID = this.GetNewMessageID();

            this.Response = new List<DcmDataset>();
        }

        public ushort MessageID
        {
            get { return this.messageID; }
            private set { this.messageID = value; }
        }

        public List<DcmDataset> Response
        {
            get { return response; }
            private set { response = value; }
        }
        
        protected override void Run()
        {
            AAssociateRQ associateRQ = CreateAssociateRQ();
            ManualResetEvent WaitAssociationCompletedEvent = new ManualResetEvent(false);

            try
            {
                criteria.WriteLog();

                using (DcmClient client = new DcmClient(this.Server, this.Port, associateRQ))
                {
                    // The store sub-operation request whose dataset is expected next.
                    DcmCommand storeRQ = null;

                    client.DimeseRcvHandle += delegate(PdvFragment.HeaderControlTyte flag, byte PresentationContextID, byte[] bytes)
                    {
                        // Every fragment is decoded with the syntax negotiated for the context ID
                        // it arrived on.
                        DcmTransferSyntax transferSyntax = client.Result.GeTransferSyntax(PresentationContextID);

                        // A store sub-operation request is kept until its dataset arrives; a C-GET
                        // response with a final status ends the run.
                        if (flag == PdvFragment.HeaderControlTyte.Cmd)
                        {
                            using (MemoryStream ms = new MemoryStream(bytes))
                            {
                                DcmCommand command = DcmCommand.CreateReqCommnad(transferSyntax, ms);
                                command.WriteLog("Recieve Command");

                                // A C-STORE request is only remembered here. Its dataset arrives
                                // in the following data fragment, and the response is sent after
                                // that.
                                if (command.CommandField == DcmCommand.eCommandField.CStoreRq)
                                {
                                    storeRQ = command;
                                }
                                else
                                {
                                    DcmCommand.eState state = DcmCommand.GetStatus(command);
                                    // Success gives State.Success and Warning gives State.Warning.
                                    // Any other non-pending state, such as Failure, gives
                                    // State.Fail.
                                    if (state != DcmCommand.eState.Pending)
                                    {
                                        this.Status = state == DcmCommand.eState.Success ? State.Success : (state == DcmCommand.eState.Warning ? State.Warning : State.Fail);
                                        WaitAssociationCompletedEvent.Set();
                                    }
                                }
                            }
                        }
                        else
                        {
                            using (MemoryStream ms = new MemoryStream(bytes))
                            {
                                // Every dataset is stored before the store check below, so
                                // datasets that came without a store request are kept too.
                                this.Response.Add(new DcmDataset(transferSyntax, ms));
                            }

                            // The archive waits for a store response to each sub-operation; a
                            // dataset of the C-GET response itself has no store request.
                            if (storeRQ != null)
                            {
                                // The response copies the request's SOP class and instance UIDs
                                // and answers its message ID. It carries no dataset and reports
                                // success.
                                DcmCommand storeRSP = new DcmCommand(storeRQ.TransferSyntax);
                                storeRSP.AffectedSOPClassUID = storeRQ.AffectedSOPClassUID;
                                storeRSP.CommandField = DcmCommand.eCommandField.CStoreRs;
                                storeRSP.ResMessageID = storeRQ.ReqMessageID;
                                storeRSP.DatasetType = DcmCommand.DCM_NULL;
                                storeRSP.AffectedSOPInstanceUID = storeRQ.AffectedSOPInstanceUID;
                                storeRSP.Status = DcmCommand.GetStatusValue(DcmCommand.eState.Success);
                                storeRSP.WriteLog("Send Store Response");
                                // It goes back on the presentation context the dataset came in on,
                                // with the peer's maximum PDU length and no dataset bytes.
                                client.Send(new DcmDimse(transferSyntax, client.Result.MaxPduLength, PresentationContextID, storeRSP.Bytes, null));
                                // Clearing the request means a later dataset without a new C-STORE
                                // request gets no response.
                                storeRQ = null;
                            }
                        }
                    };

                    // An abort releases Run with State.Abort, and the error text is the source and
                    // reason joined by " - ".
                    client.AbortHandle += delegate(AAbort.eSource source, AAbort.eReason reason)
                    {
                        this.Status = State.Abort;
                        this.ErrorString = string.Format("{0} - {1}", source.ToString(), reason.ToString());
                        WaitAssociationCompletedEvent.Set();
                    };

                    client.Connect();

                    // Check connection
                    if (client.Result.Status == DcmAssociateResult.StatusCode.Accpeted)
                    {
                        DcmAcceptedPresentationContext acceptedPresentationContext = client.Result[DcmUID.CGetSOP.UID];
                        if (acceptedPresentationContext != null)
                        {
                            // The accepted syntax reaches the criteria before CreateCGetRQDimse
                            // reads criteria.Bytes.
                            this.criteria.TransferSyntax = acceptedPresentationContext.TransferSyntax;

                            DcmDimse cgetRQ = CreateCGetRQDimse(MessageID, client.Result.MaxPduLength, acceptedPresentationContext);

                            client.Send(cgetRQ);
                            // Waits with no timeout until the final C-GET response or an abort.
                            WaitAssociationCompletedEvent.WaitOne();
                        }
                        else
                        {
                            // Both a missing C-GET context here and a rejected association below
                            // fail the run without sending a request and without setting
                            // ErrorString.
                            this.Status = State.Fail;
                        }
                    }
                    else
                    {
                        this.Status = State.Fail;
                    }
                }
            }
            catch (Exception)
            {
                Status = State.Fail;
                // Any exception marks the run Fail and is rethrown unchanged.
                throw;
            }
            finally
            {
                // The event is disposed here, and the receive and abort handlers are the only other
                // code that uses it.
                WaitAssociationCompletedEvent?.Dispose();
                IsRunnig = false;
            }
        }

        private AAssociateRQ CreateAssociateRQ()
        {
            AAssociateRQ result = new AAssociateRQ(this.CallingAE, this.CalledAE);

            // Besides C-GET, the MR and CT storage contexts give the peer a negotiated context for
            // its C-STORE sub-operations; no other storage class is offered here.
            DcmPresentationContext pcStudy = new DcmPresentationContext(DcmUID.CGetSOP);
            pcStudy.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ImplicitVRLittleEndian.UID));
            pcStudy.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRBigEndian.UID));
            pcStudy.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRLittleEndian.UID));
            result.Add(pcStudy);

            DcmPresentationContext pcMR = new DcmPresentationContext(DcmUID.MRImageStrage);
            pcMR.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ImplicitVRLittleEndian.UID));
            pcMR.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRBigEndian.UID));
            pcMR.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRLittleEndian.UID));
            result.Add(pcMR);

            DcmPresentationContext pcCT = new DcmPresentationContext(DcmUID.CTImageStrage);
            pcCT.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ImplicitVRLittleEndian.UID));
            pcCT.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRBigEndian.UID));
            pcCT.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRLittleEndian.UID));
            result.Add(pcCT);

            return result;
        }

        private DcmDimse CreateCGetRQDimse(ushort MessageID, uint maxCmdLength, DcmAcceptedPresentationContext pc)
        {
            DcmCommand cgetRQCommand = DcmCommand.CreateReqCommnad(pc.TransferSyntax, MessageID, DcmCommand.eCommandField.CGetRq, 
                DcmUID.CGetSOP, DcmCommand.ePriority.Medium, true);
            cgetRQCommand.WriteLog("Request Command");

            // The command and the identifier share the accepted syntax and context ID, with the
            // peer's maximum PDU length passed along.
            return new DcmDimse(pc.TransferSyntax, maxCmdLength, pc.ID, cgetRQCommand.Bytes, criteria.Bytes);
        }
    }
}
