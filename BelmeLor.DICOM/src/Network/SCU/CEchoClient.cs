/*
 * Runs one C-ECHO verification as an SCU. Run opens a DcmClient association and, when it is
 * accepted, builds the echo request with CreateMessage and sends it. It then blocks on a
 * ManualResetEvent until either the response handler or the abort handler records the outcome and
 * sets the event. A rejected association sets the failure status without sending anything.
 */
using System;
using System.Threading;
using System.IO;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Network.PDU;


namespace BelmeLor.DICOM.Network.SCU
{
    public class CEchoClient : SCU
    {
        public CEchoClient(string server, int port, string callingAE, string calledAE)
           : base(server, port, callingAE, calledAE)
        {
            // An echo cannot be cancelled; the cancel handler attached in Run is empty.
            this.EnableCancel = false;
        }

        protected override void Run()
        {
            this.Status = SCU.State.Running;

            AAssociateRQ req = new AAssociateRQ(this.CallingAE, this.CalledAE);
            // Set only by the response and abort handlers below, so those are the only code that
            // releases the wait.
            ManualResetEvent terminateMre = new ManualResetEvent(false);

            try
            {
                using (DcmClient? client = new DcmClient(this.Server, this.Port, req))
                {
                    //監聽取消動作
                    this.OnCancelHande += delegate { };

                    ////監聽回應
                    client.DimeseRcvHandle += delegate (PdvFragment.HeaderControlTyte headerControl, byte precId, byte[] buffer)
                    {
                        using (var stream = new MemoryStream(buffer))
                        {
                            // Any DIMSE arrival is taken as the echo response: it is parsed with
                            // the transfer syntax negotiated for its context id, logged, and marks
                            // success.
                            DcmCommand res = DcmCommand.CreateReqCommnad(client.Result!.GeTransferSyntax(precId), stream);
                            res.WriteLog(T.E("0x94000BD1"));

                            //<!成功結束動作;
                            this.Status = SCU.State.Success;
                            terminateMre.Set();
                            //!>
                        }
                    };
                    ////斷線&關閉事件
                    client.AbortHandle += delegate (AAbort.eSource source, AAbort.eReason reason)
                    {
                        //<!非成功結束動作;
                        this.Status = SCU.State.Abort;
                        this.ErrorString = string.Format(T.E("0x94021030"), source.ToString(), reason.ToString());
                        terminateMre.Set();
                        //!>
                    };

                    client.Connect();

                    // Only an accepted association gets the request. The presentation context
                    // accepted for the Verification SOP class supplies the transfer syntax and
                    // context id.
                    if (client.Result!.Status == DcmAssociateResult.StatusCode.Accpeted)
                    {
                        //send Message    
                        DcmDimse msg = this.CreateMessage(this.GetNewMessageID(), client.Result.MaxPduLength, client.Result[DcmUID.VerificationSOPClass.UID]!);
                        client.Send(msg);

                        //Pause the current thread until current Terminate state is called.
                        terminateMre.WaitOne();
                    }
                    else
                    {
                        this.ErrorString = string.Format(T.E("0x94021031"), client.Result.ErrorString);
                        this.Status = SCU.State.Fail;
                    }

                }
            }
            catch (DcmException cEx)
            {
                // Both catch blocks record the failure; a DcmException is then rethrown as is, and
                // any other exception is wrapped in one. The finally block releases the event and
                // clears the running flag on every path.
                this.Status = SCU.State.Fail;
                this.ErrorString = cEx.Message;
                throw;
            }
            catch (Exception ex)
            {
                this.Status = SCU.State.Fail;
                this.ErrorString = ex.Message;

                throw new DcmException(ErrorCode.GeneralException, ex);
            }
            finally
            {
                terminateMre.Dispose();
                this.IsRunnig = false;
            }
        }

        /// <summary>
        /// Builds a high-priority C-ECHO-RQ for the Verification SOP class in the context's
        /// transfer syntax. Its bytes are wrapped in a DcmDimse limited by the given maximum PDU
        /// length and tagged with the context id.
        /// </summary>
        private DcmDimse CreateMessage(ushort messageId, uint scuMaxPduLen, DcmAcceptedPresentationContext pc)
        {
            DcmCommand msgCmd = DcmCommand.CreateReqCommnad(pc.TransferSyntax!, messageId, DcmCommand.eCommandField.CEchoRq, DcmUID.VerificationSOPClass, DcmCommand.ePriority.High, false);
            msgCmd.WriteLog(T.E("0x94021032"));

            return new DcmDimse(pc.TransferSyntax!, scuMaxPduLen, pc.ID, msgCmd.Bytes);
        }
    }
}
