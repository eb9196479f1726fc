/*
 * Sends a batch of DICOM objects to a remote peer as C-STORE requests and tracks the outcome of
 * each item and of the whole batch. Items come from file paths, from in-memory DcmFile objects, or
 * from a folder scanned when Run starts, and each becomes a StoreItem keyed by its message id. Run
 * first loads every item while building the association request, with one presentation context per
 * SOP class listing the transfer syntaxes seen for it. It then connects and sends the waiting
 * items one at a time, blocking on a reset event until the response callback or the abort callback
 * signals it. Those two callbacks and the send loop share the messages map, the StoreResult
 * counters and Status, and subscribers get item and batch updates through the two events.
 */
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.Network.PDU;
using BelmeLor.DICOM.Util;
using CodecCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BelmeLor.DICOM.Network.SCU
{
    /// <summary>
    /// Overrides Run from SCU. Server, Port, CallingAE, CalledAE, Status, ErrorString, EnableCancel
    /// and IsRunnig are all used here but declared in the base class.
    /// </summary>
    public class CStoreClient : SCU
    {
        /// <summary>
        /// Backing delegate for FileStatusChangeHandle. Every raise site checks it for null first,
        /// so having no subscriber is allowed.
        /// </summary>
        private StatusChangeHandler m_statusChanged;
        private ResultStatusChangeHandler m_resultChanged;
        /// <summary>
        /// Non-null only when the folder constructor is used, and Run scans this folder for files
        /// only in that case.
        /// </summary>
        private string folderPath = null;

        /// <summary>
        /// The response handler looks up the answered item here by the response's message id. If
        /// GetNewMessageID returns an id twice, the later item replaces the earlier one.
        /// </summary>
        private Dictionary<ushort, StoreItem> messages = new Dictionary<ushort, StoreItem>();
        /// <summary>
        /// Because StoreResult is a struct, the Result property and both events hand out copies.
        /// Only this field is updated in place by the ++ operations.
        /// </summary>
        private StoreResult result = new StoreResult();
        private readonly NLog.Logger m_logger;

        #region constructor

        /// <summary>
        /// Only paths are recorded here. The files are not opened until Load runs inside
        /// CreateAAssociateRQ.
        /// </summary>
        public CStoreClient(string server, int port, string callingAE, string calledAE, IEnumerable<String> paths, NLog.Logger logger = null)
            : base(server, port, callingAE, calledAE)
        {
            m_logger = logger ?? NetworkLogger.Instance();
            messages = new Dictionary<ushort, StoreItem>();

            foreach (String fileName in paths)
            {
                ushort msgid = GetNewMessageID();
                messages[msgid] = new StoreItem(msgid, fileName);
            }
        }

        public CStoreClient(string server, int port, string callingAE, string calledAE, IEnumerable<DcmFile> files, NLog.Logger logger = null)
            : base(server, port, callingAE, calledAE)
        {
            m_logger = logger ?? NetworkLogger.Instance();
            messages = new Dictionary<ushort, StoreItem>();

            foreach (DcmFile file in files)
            {
                ushort msgid = GetNewMessageID();
                messages[msgid] = new StoreItem(msgid, file);
            }

            // The batch size is logged only when no caller logger was passed, which means the
            // default logger is in use.
            if (logger == null)
                NetworkLogger.Info($"C-STORE-RQ count : {messages.Count} calledAE : {calledAE}");
        }

        /// <summary>
        /// No items are created here. The messages map stays empty until Run fills it from the
        /// folder, and EnableCancel is switched on only for this form.
        /// </summary>
        public CStoreClient(string server, int port, string callingAE, string calledAE, string folder, NLog.Logger logger = null)
            : base(server, port, callingAE, calledAE)
        {
            m_logger = logger ?? NetworkLogger.Instance();
            EnableCancel = true;

            this.folderPath = folder;
        }

        #endregion constructor

        public StoreResult Result
        {
            get { return result; }
        }

        #region Event Hendler

        public event StatusChangeHandler FileStatusChangeHandle
        {
            add { m_statusChanged += value; }
            remove { m_statusChanged -= value; }
        }

        public event ResultStatusChangeHandler ResultStatusChangeHandle
        {
            add { m_resultChanged += value; }
            remove { m_resultChanged -= value; }
        }

        #endregion

        #region protected method

        /// <summary>
        /// Flow: fill items from the folder if one was given, build the association request (this
        /// loads every item), keep the Waiting items, connect, send each item and wait for its
        /// answer, then derive the final Status. Every exit, including the early return and all
        /// exceptions, passes through the finally block.
        /// </summary>
        protected override void Run()
        {
            // Starts unsignaled. The response and abort handlers set it, the send loop waits on it
            // and resets it, and it is disposed in the finally block.
            ManualResetEvent runEvent = new ManualResetEvent(false);
            Status = State.Running;

            try
            {
                if (folderPath != null)
                {
                    string[] files = DcmUtil.GetDcmFiles(folderPath);
                    foreach (var file in files)
                    {
                        // DICOMDIR files are skipped. Each remaining file gets a new message id
                        // and is loaded later by CreateAAssociateRQ.
                        if (!DcmDIR.IsDICOMDIR(file))
                        {
                            ushort msgid = GetNewMessageID();
                            messages[msgid] = new StoreItem(msgid, file);
                        }
                    }
                }

                // This call must come before the Waiting filter below, because Load is what moves
                // an item from None to Waiting or Error.
                AAssociateRQ request = CreateAAssociateRQ();
                List<StoreItem> wait_for = new List<StoreItem>();
                {
                    foreach (KeyValuePair<ushort, StoreItem> entry in this.messages)
                    {
                        StoreItem item = entry.Value;
                        // Items whose Load failed stay in Error and are left out of Total. For
                        // example, with 5 files of which one lacks a SOP Instance UID, Total
                        // becomes 4.
                        if (item.Status == StoreItem.State.Waiting)
                            wait_for.Add(item);
                    }

                    result.Total = wait_for.Count;
                    if (m_resultChanged != null)
                        m_resultChanged(result);

                    // If no item loaded successfully, Run fails here without connecting.
                    if (wait_for.Any() == false)
                    {
                        ErrorString = "Not found send Object";
                        Status = State.Fail;
                        return;
                    }
                }

                using (DcmClient client = new DcmClient(Server, Port, request))
                {               
                    #region Dicom Service Library Event Handle

                    OnCancelHande += () => { };
                    // Handles each response PDV under lock(this). The finally block always sets
                    // runEvent, so the send loop resumes even when parsing the response fails.
                    client.DimeseRcvHandle += delegate (PdvFragment.HeaderControlTyte HeaderStatus, byte PresentationContextID, byte[] data)
                    {
                        lock (this)
                        {
                            DcmCommand resp = null;
                            try
                            {
                                // The response is decoded with the transfer syntax accepted for
                                // the presentation context it arrived on.
                                resp = DcmCommand.CreateReqCommnad(client.Result.GeTransferSyntax(PresentationContextID), new MemoryStream(data));
                                resp.WriteLog("Receive Create Response from SCP");
                                StoreItem message = messages[resp.ResMessageID];

                                // Any status other than Success, as judged by GetStatus, marks the
                                // item Error. RspStatus keeps the raw status code from the peer.
                                message.Status = DcmCommand.GetStatus(resp) == eStatus.Success ? StoreItem.State.Success : StoreItem.State.Error;
                                message.RspStatus = resp.Status;

                                if (m_statusChanged != null)
                                    m_statusChanged(message);

                                if (message.Status == StoreItem.State.Success)
                                    result.Completed++;
                                else
                                    result.Failed++;

                                if (m_resultChanged != null)
                                    m_resultChanged(result);
                            }
                            catch (DcmException dcmEx)
                            {
                                // If parsing itself threw, resp is null and the item counts as
                                // failed. If the response was parsed and a later step threw, the
                                // peer's status decides whether it counts as completed or failed.
                                bool failed = true;
                                if (resp != null)
                                    failed = DcmCommand.GetStatus(resp) != eStatus.Success;

                                // 실패 카운트 및 오류 정보 추가
                                if (failed == true)
                                {
                                    // 실패처리
                                    result.Failed++;
                                }
                                else
                                {
                                    // 실패가 아니면 일단 성공처리
                                    result.Completed++;
                                }

                                if (m_resultChanged != null)
                                {
                                    m_resultChanged(result);
                                }

                                m_logger.Error("Failed To Process Response Message.", dcmEx);
                            }
                            finally
                            {
                                resp = null;
                                runEvent.Set();
                            }
                        }
                    };
                    // An abort sets Status to Abort and wakes the send loop. The loop then marks
                    // every remaining item Abort without sending it.
                    client.AbortHandle += delegate (AAbort.eSource source, AAbort.eReason reason)
                    {
                        lock (this)
                        {
                            Status = State.Abort;
                            ErrorString = string.Concat("aborted by ", source.ToString(), "(", reason.ToString());
                            runEvent.Set();
                        }
                    };

                    #endregion

                    // The association result is read from client.Result after Connect returns.
                    client.Connect();

                    DcmAssociateResult response = client.Result;
                    if (response.Status == DcmAssociateResult.eResult.Accept)
                    {
                        foreach (StoreItem item in wait_for)
                        {
                            // Once aborted, each remaining item is counted in Failed and
                            // announced, but nothing is sent.
                            if (this.Status == State.Abort)
                            {
                                item.Status = StoreItem.State.Abort;

                                if (m_statusChanged != null)
                                    m_statusChanged(item);

                                ++result.Failed;
                                if (m_resultChanged != null)
                                    m_resultChanged(result);
                            }
                            else if (this.Status == State.SCP_Canceled || this.Status == State.SCU_Canceled)
                            {
                                // Cancelled items are also added to Failed, not to Canceled.
                                item.Status = StoreItem.State.Cancel;
                                ++result.Failed;
                                if (m_statusChanged != null)
                                    m_statusChanged(item);

                                if (m_resultChanged != null)
                                    m_resultChanged(result);
                            }
                            else
                            {
                                // The accepted context is looked up by the item's SOP class UID. A
                                // null result means the peer did not accept that abstract syntax.
                                DcmAcceptedPresentationContext pc = response[item.AbstractSyntax.UID];
                                if (pc == null)
                                {
                                    item.ErrorString = "Not Accepted Abstract Syntax";
                                    item.Status = StoreItem.State.Error;

                                    ++result.Failed;

                                    if (m_statusChanged != null)
                                        m_statusChanged(item);

                                    if (m_resultChanged != null)
                                        m_resultChanged(result);
                                }
                                else if (pc.TransferSyntax != item.TransferSyntax)
                                {
                                    // No conversion is done. The file's own transfer syntax must
                                    // equal the one the peer accepted, or the item fails.
                                    ++result.Failed;

                                    item.Status = StoreItem.State.Error;
                                    item.ErrorString = "Transfer Syntax mismatch";

                                    if (m_statusChanged != null)
                                        m_statusChanged(item);

                                    if (m_resultChanged != null)
                                        m_resultChanged(result);
                                }
                                else
                                {
                                    // The context id is kept on the item so the request goes out
                                    // on that presentation context.
                                    item.PrecID = pc.ID; // Store Presentation Context ID


                                    // Builds the command and dataset for the request, bounded by
                                    // the peer's maximum PDU length.
                                    DcmDimse request_data = CreateDimse(item, pc.ID, response.MaxPduLength);

                                    item.Status = StoreItem.State.Sending;

                                    if (m_statusChanged != null)
                                        m_statusChanged(item);

                                    client.Send(request_data);
                                    // Blocks until this item's response or an abort arrives. The
                                    // reset clears the signal so the next item waits for its own
                                    // answer.
                                    runEvent.WaitOne();
                                    runEvent.Reset();

                                    // An abort while the response is awaited leaves this item
                                    // unanswered; it is counted as aborted.
                                    if (this.Status == State.Abort && item.Status == StoreItem.State.Sending)
                                    {
                                        item.Status = StoreItem.State.Abort;
                                        ++result.Failed;

                                        if (m_statusChanged != null)
                                            m_statusChanged(item);

                                        if (m_resultChanged != null)
                                            m_resultChanged(result);
                                    }
                                }
                            }
                        }

                        // One more wait covers a response still outstanding. If no further signal
                        // comes, this blocks.
                        if (result.ResultCount != result.Total)
                            runEvent.WaitOne();

                        // Final status: if nothing completed, Status is Fail. Otherwise it is
                        // Success only when every item completed, so Total 4 with Completed 3
                        // gives SCU_Canceled and Completed 4 gives Success. An earlier Abort is
                        // overwritten when at least one item completed.
                        if (result.Completed == 0)
                            Status = State.Fail;
                        else if (Status != State.SCU_Canceled)
                            Status = (result.Completed == result.Total) ? State.Success : State.SCU_Canceled;
                    }
                    else
                    {
                        // On rejection every waiting item is marked Error with the client's error
                        // text, and all of them are counted as failed.
                        result.Completed = 0;
                        result.Failed = wait_for.Count;

                        foreach (StoreItem item in wait_for)
                        {
                            item.ErrorString = client.Result.ErrorString;
                            item.Status = StoreItem.State.Error;

                            if (m_statusChanged != null)
                                m_statusChanged(item);
                        }

                        if (m_resultChanged != null)
                            m_resultChanged(result);

                        Status = State.Fail;
                        ErrorString = "Rejected : " + response.ErrorString;
                    }
                }
            }
            catch (DcmException)
            {
                // A DcmException is rethrown unchanged. Any other exception is stored in
                // ErrorString and wrapped below as a GeneralException.
                Status = SCU.State.Fail;
                throw;
            }
            catch (Exception ex)
            {
                Status = State.Fail;
                ErrorString = ex.Message;
                throw new DcmException(ErrorCode.GeneralException, ex);
            }
            finally
            {
                // Runs after the using block has disposed the client.
                runEvent.Dispose();

                // Cleared on every exit path, including the early return when there is nothing to
                // send.
                IsRunnig = false;
            }
        }

        #endregion protected method

        #region member method

        /// <summary>
        /// Create C-STORE Request message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        private DcmDimse CreateDimse(StoreItem message, byte precID, uint maxPDUSize)
        {
            #region Normative
            //Table E.2-1 C-STORE-RQ COMMAND FIELD
            //Tag Field Name VR VM
            //(0000,0000) CommandGroupLength UL 1
            //(0000,0002) Affected SOP Class UID UI 1
            //(0000,0100) Command Field US 1
            //(0000,0110) Message ID US 1
            //(0000,0700) Priority US 1
            //(0000,0800) Command Data Set Type US 1
            //(0000,1000) Affected SOP Instance UID UI 1
            //(0000,1030) Move Originator Application Entity Title(1)(2) AE 1
            //(0000,1031) Move Originator Message ID(1)(2) US 1
            #endregion

            DcmCommand command = DcmCommand.CreateReqCommnad(message.TransferSyntax, message.MessageID, DcmCommand.eCommandField.CStoreRq, message.AbstractSyntax, DcmCommand.ePriority.Medium, true);
            // Adds the Affected SOP Instance UID (0000,1000), taken from the item's SOP Instance
            // UID and encoded in the item's transfer syntax.
            command.Add(new DataElement(0x0000, 0x1000, message.TransferSyntax, message.SOPInstanceUID.Values));
        
            command.WriteLog("Send C-Store Request");

            // The command bytes and the dataset are combined into one request. Reading DataSet
            // here loads the item's full dataset into memory.
            DcmDimse request = new DcmDimse(message.TransferSyntax, maxPDUSize, precID, command.Bytes, message.DataSet);

            return request;
        }

        private AAssociateRQ CreateAAssociateRQ()
        {
            try
            {
                // 요청메시지로 보낼 PresentationContext를 생성합니다.
                //
                // 먼저 Abstract Syntax UID를 Key로 하고 Transfer Syntax UID List를 Value로 하는 Dictionary를 생성합니다.
                // 이제 위 Dictionary에 맞춰서 PresentationContext를 생성하여 Request Message에 추가합니다.

                AAssociateRQ request = new AAssociateRQ(this.CallingAE, this.CalledAE);
                // Maps each SOP class UID to the distinct transfer syntaxes seen for it. For
                // example, two CT files in syntax A, one CT file in syntax B and one MR file in
                // syntax A give two contexts: CT with [A, B] and MR with [A].
                Dictionary<string, List<string>> context = new Dictionary<string, List<string>>();
                foreach (KeyValuePair<ushort, StoreItem> entry in this.messages)
                {
                    StoreItem item = entry.Value;
                    // Load is called on every item each time this method runs, whatever state the
                    // item was left in.
                    item.Load();

                    // Items whose load failed add no context, but subscribers are still told their
                    // new status.
                    if (item.Status != StoreItem.State.Error)
                    {
                        if (context.ContainsKey(item.AbstractSyntax.UID) == false)
                            context[item.AbstractSyntax.UID] = new List<string>();

                        List<string> transferSyntaxs = context[item.AbstractSyntax.UID];
                        if (transferSyntaxs.Contains(item.TransferSyntax.Uid) == false)
                            transferSyntaxs.Add(item.TransferSyntax.Uid);
                    }

                    if (this.m_statusChanged != null)
                        m_statusChanged(item);

                }

                foreach (KeyValuePair<string, List<string>> entry in context)
                {
                    // Presentation contexts are added in the dictionary's enumeration order, one
                    // per SOP class.
                    DcmPresentationContext pc = new DcmPresentationContext(DcmUID.GetInstance(entry.Key));
                    foreach (string uid in entry.Value)
                        pc.TransferSyntaxs.Add(DcmTransferSyntax.GetInstance(uid));

                    request.Add(pc);
                }

                return request;
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Non-DICOM exceptions are wrapped, so the caller only ever sees a DcmException
                // from here.
                throw new DcmException(ErrorCode.GeneralException, ex);
            }

        }
        #endregion

        #region inner class
        /// <summary>
        /// One object to send, created from either a path or a DcmFile. Load must run before
        /// TransferSyntax is read, because fileMetaInfo stays null until then and the getter would
        /// throw.
        /// </summary>
        public class StoreItem
        {
            /// <summary>
            /// In this file an item moves from None to Waiting or Error through Load, then to
            /// Sending, and finally to Success, Error, Abort or Cancel.
            /// </summary>
            public enum State { None, Error, Abort, Waiting, Sending, Cancel, SCU_Canceled, Success }

            private byte precID;
            private ushort messageid;
            private string path;
            private State status;
            private ushort rspStatus;
            private string errorString;

            private DataElement sopInstanceUID;
            private FileMetaInfo fileMetaInfo;
            private DcmFile dcmFile;

            private DcmUID abstractSyntax;

            public StoreItem(ushort msgID, string path)
            {
                this.Path = path;
                this.Status = State.None;
                this.ErrorString = string.Empty;
                this.MessageID = msgID;
            }

            public StoreItem(ushort msgID, DcmFile file)
            {
                this.Status = State.None;
                this.ErrorString = string.Empty;
                this.MessageID = msgID;
                this.dcmFile = file;
            }

            #region Property
            /// <summary>
            /// Each read builds a new array. For path items it rereads the file from the dataset
            /// offset to the end. For DcmFile items it copies the element bytes.
            /// </summary>
            public byte[] DataSet
            {
                get
                {
                    byte[] ret = null;

                    if (dcmFile == null)
                    {
                        long DataSetPosition = DcmFile.GetDatasetPostion(Path);
                        using (FileStream stream = new FileStream(Path, FileMode.Open, FileAccess.Read))
                        {

                            long length = stream.Length - DataSetPosition;
                            ret = new byte[length];

                            stream.Position = DataSetPosition;
                            stream.Read(ret, 0, (int)length);
                        }
                    }
                    else
                    {
                        byte[] bytes = this.dcmFile.Elements.Bytes;
                        ret = new byte[bytes.Length];
                        bytes.CopyTo(ret, 0);
                    }

                    return ret;
                }
            }
            public byte PrecID
            {
                get { return precID; }
                internal set { precID = value; }
            }

            public ushort MessageID
            {
                get { return messageid; }
                private set { messageid = value; }
            }

            public string Path
            {
                get { return path; }
                private set { path = value; }
            }

            public State Status
            {
                get { return status; }
                internal set { status = value; }
            }

            public ushort RspStatus
            {
                get { return rspStatus; }
                internal set { rspStatus = value; }
            }

            public DcmUID AbstractSyntax
            {
                get { return abstractSyntax; }
            }

            public DataElement SOPInstanceUID
            {
                get { return sopInstanceUID; }
                private set { sopInstanceUID = value; }
            }

            /// <summary>
            /// Comes from the file meta information that Load sets.
            /// </summary>
            public DcmTransferSyntax TransferSyntax
            {
                get { return fileMetaInfo.TransferSyntax; }
            }

            public string ErrorString
            {
                get { return errorString; }
                internal set { errorString = value; }
            }

            /// <summary>
            /// Reads the meta information, the SOP Instance UID (0008,0018) and the SOP Class UID
            /// (0008,0016), from the file for path items or from the object otherwise. A
            /// DcmException marks the item Error with its message, while any other exception
            /// reaches the caller.
            /// </summary>
            public void Load()
            {
                try
                {
                    if (dcmFile == null)
                    {
                        this.fileMetaInfo = new FileMetaInfo(Path);
                        DataElement element = null;
                        element = DcmFile.GetElement(Path, 0x0008, 0x0018);
                        if (element == null)
                            throw new DcmException(ErrorCode.ElementNotContain, "Not Contain SOPInstanceUID");
                        // The element is re-created with the file's transfer syntax.
                        SOPInstanceUID = new DataElement(element, TransferSyntax);

                        element = DcmFile.GetElement(Path, 0x0008, 0x0016);
                        if (element == null)
                            throw new DcmException(ErrorCode.ElementNotContain, "Not Contain SOPClassUID");
                        this.abstractSyntax = DcmUID.GetInstance(element.GetString());

                        // GetInstance returns null for an unrecognized SOP class, and that is
                        // reported as an unsupported abstract syntax.
                        if (this.abstractSyntax == null)
                            throw new DcmException(ErrorCode.UnsupportedAbstractSyntax, String.Format("Unsupported AbstractSyntax UID({0})", element.GetString()));
                    }
                    else
                    {
                        this.fileMetaInfo = dcmFile.FileMetaInfomation;
                        SOPInstanceUID = dcmFile[0x0008, 0x0018];
                        if (this.SOPInstanceUID == null)
                            throw new DcmException(ErrorCode.ElementNotContain, "Not Contain SOPInstanceUID");

                        DataElement classUID = dcmFile[0x0008, 0x0016];
                        if (classUID == null)
                            throw new DcmException(ErrorCode.ElementNotContain, "Not Contain SOPClassUID");
                        this.abstractSyntax = DcmUID.GetInstance(classUID.GetString());

                        if (this.abstractSyntax == null)
                            throw new DcmException(ErrorCode.UnsupportedAbstractSyntax, String.Format("Unsupported AbstractSyntax UID({0})", classUID.GetString()));
                    }

                    // Reached only when every check above has passed.
                    Status = State.Waiting;
                }
                catch (DcmException dex)
                {
                    Status = State.Error;
                    ErrorString = dex.Message;
                }
            }

            #endregion Property
        }

        /// <summary>
        /// Counters for one batch. Run sets Total from the waiting items and adds to Completed and
        /// Failed as items finish.
        /// </summary>
        public struct StoreResult
        {
            private int m_completed;
            private int m_failed;
            private int m_canceled;
            private int m_total;

            public StoreResult()
            {
                m_completed = 0;
                m_failed = 0;
                m_canceled = 0;
                m_total = 0;
            }

            /// <summary>
            /// Builds a separate copy of the four counters from the source.
            /// </summary>
            public StoreResult(StoreResult src)
            {
                m_completed = 0;
                m_failed = 0;
                m_canceled = 0;
                m_total = 0;
                this.Completed = src.Completed;
                this.Failed = src.Failed;
                this.Canceled = src.Canceled;
                this.Total = src.Total;
            }

            public int Completed
            {
                get { return m_completed; }
                set { m_completed = value; }
            }

            public int Failed
            {
                get { return m_failed; }
                set { m_failed = value; }
            }

            public int Canceled
            {
                get { return m_canceled; }
                set { m_canceled = value; }
            }

            public int Total
            {
                get { return m_total; }
                set { m_total = value; }
            }

            /// <summary>
            /// Run compares this sum with Total to decide whether to wait once more for a response
            /// that has not yet arrived.
            /// </summary>
            public int ResultCount { get { return Completed + Failed + Canceled; } }
        }

        /// <summary>
        /// Raised with the item whenever it is loaded, sent, answered, aborted, cancelled or
        /// rejected.
        /// </summary>
        public delegate void StatusChangeHandler(StoreItem src);

        public delegate void ResultStatusChangeHandler(StoreResult result);

        #endregion inner class
    }
}
