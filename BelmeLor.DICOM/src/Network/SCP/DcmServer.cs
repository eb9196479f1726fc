/*
 * Runs the listening side of a DICOM server. Start binds a TcpListener to the configured NIC, or
 * to every address, and runs Listen on a task. Listen wraps each accepted socket in a
 * DcmConnectedClient and keeps it in a map keyed by the client's task id. Clients call back into
 * GetAAssociateResponce to accept or reject association requests, and into NotifyReceivePacket to
 * pass each received PDU to subscribers of the static OnReceivePacket event. They call
 * RemoveClosedClient when they go idle. Stop ends the listen task and then terminates every
 * registered client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using BelmeLor.Common.Helper;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Network.PDU;
using BelmeLor.DICOM.Network.Setting;
using BelmeLor.DICOM.RT;

namespace BelmeLor.DICOM.Network.SCP
{
    public class DcmServer
    {
        /// <summary>
        /// Static, so one subscription receives PDUs from every server instance, each identified by
        /// the client's task id.
        /// </summary>
        public static event Func<int, IPDU, Task>? OnReceivePacket;

        public enum ServerState
        { None, Stop, Listening, ErrorHappend }

        public delegate void ServerStatusChangeHandler(ServerState state);

        ServerState _Status;
        /// <summary>
        /// Invoked by ChangeStatus on the thread making the change, and only when the state really
        /// changes.
        /// </summary>
        public ServerStatusChangeHandler? ServerStatusChangeHandle;
        private CStoreFilerReceiver? _CStoreFileReceiver;


        private TcpListener? _TcpListener;
        private Task? _ListenTask;
        private readonly ServerSetting _setting;
        /// <summary>
        /// Shared by the listen task, the client tasks and Stop, so every access locks the map
        /// itself.
        /// </summary>
        private readonly Dictionary<int, DcmConnectedClient> _Clients = new Dictionary<int, DcmConnectedClient>();

        /// <summary>
        /// The status starts at Stop through SetStatus, so no change handler fires.
        /// </summary>
        public DcmServer(ServerSetting setting, DicomRTSetting rtSetting)
        {
            this._setting = setting;
            this.SetStatus(ServerState.Stop);
        }

        public ServerState Status
        {
            get
            {
                return this._Status;
            }
        }

        private void SetStatus(ServerState status)
        {
            this._Status = status;
        }

        public CStoreFilerReceiver? CStoreFileReceiver
        {
            get
            {
                return this._CStoreFileReceiver;
            }

            set
            {
                this._CStoreFileReceiver = value;
            }
        }

        public ServerSetting ServerSetting
        {
            get
            {
                return this._setting;
            }
        }

        /// <summary>
        /// True when no listen task exists or no client is registered; false only while listening
        /// with clients still registered.
        /// </summary>
        public bool EnableTermainate
        {
            get
            {
                if (this._ListenTask == null)
                {
                    return true;
                }

                lock (this._Clients)
                {
                    if (this._Clients.Any() == false)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 開始監聽連線
        /// </summary>
        public void Start()
        {
            try
            {
                //Log Information
                NetworkLogger.Info($"DCM Server Aopne Port {this._setting.Port} {this._setting.AETitle} : {this._setting.DcmTemporaryFolder}");

                //2022.08.19 Early declaration 目標資料夾:帶入SAVE路徑  可用Diectory.Exits()函數判別  沒有就使用Create來建立
                Directory.CreateDirectory(this._setting.DcmTemporaryFolder!);

                // Any earlier listener and its clients are shut down first, so Start can be called
                // again to rebind.
                this.Stop();

                IPAddress ipAddress = IPAddress.Any;

                if (string.IsNullOrEmpty(this._setting.Nic) == false)
                {
                    // A NIC string that is not an IP address makes Parse throw, which leads to the
                    // error state and a DcmException.
                    ipAddress = IPAddress.Parse(this._setting.Nic!);
                }

                this._TcpListener = new TcpListener(ipAddress, this._setting.Port);
                this._TcpListener.Start();

                this._ListenTask = Task.Run(this.Listen);

                this.ChangeStatus(ServerState.Listening);
            }
            catch (Exception ex)
            {
                this.ChangeStatus(ServerState.ErrorHappend);

                NetworkLogger.Error(ex);

                throw new DcmException(ErrorCode.LocalServerError, ex.Message);
            }
        }

        /// <summary>
        /// 停止監聽與中斷已連線之Client
        /// </summary>
        public void Stop()
        {
            // The lock stops two Stop calls, including the one made from Start, from tearing down
            // the same listener at once.
            lock (this)
            {
                var listener = this._TcpListener;

                if (listener != null)
                {
                    NetworkLogger.Info(T.E("0x9400008D"));

                    // Stopping the listener makes the blocking AcceptTcpClient in Listen throw,
                    // which ends the listen task so the Wait below can return.
                    listener.Stop();
                    this._TcpListener = null;

                    if (this._ListenTask != null)
                    {
                        this._ListenTask.Wait();
                        this._ListenTask = null;
                    }

                    NetworkLogger.Info(T.E("0x9400008E"));
                }


                // Clients are copied out under the lock and terminated outside it. Terminate waits
                // for each client's task, and that task takes the same lock in RemoveClosedClient
                // as it goes idle, so holding the lock here could deadlock.
                List<KeyValuePair<int, DcmConnectedClient>> clients;
                lock (this._Clients)
                {
                    clients = this._Clients.ToList();
                }

                foreach (var item in clients)
                {
                    item.Value.Terminate();
                }
            }

            this.ChangeStatus(ServerState.Stop);
        }

        private void ChangeStatus(ServerState state)
        {
            // Repeated states are ignored, so handlers see only real transitions.
            if (this.Status == state)
                return;


            this.SetStatus(state);

            if (this.ServerStatusChangeHandle != null)
            {
                this.ServerStatusChangeHandle.Invoke(state);
            }
        }
        /// <summary>
        /// Rejects when the trimmed called AE differs from the configured title; the comparison is
        /// exact and case-sensitive. It also rejects when the calling AE fails IsAcceptableScu, and
        /// otherwise accepts with an A-ASSOCIATE-AC built from the request. For example, a called
        /// AE of "STORE" with trailing spaces matches a configured "STORE".
        /// </summary>
        public IPDU GetAAssociateResponce(AAssociateRQ req)
        {
            NetworkLogger.Info(T.E("0x94000001") + $" - called[{req.CalledAE}], calling[{req.CallingAE}]");

            if (req.CalledAE?.Trim() != this._setting.AETitle)
            {
                NetworkLogger.Info(T.E("0x9400008F") + $" - [{req.CalledAE}][{this._setting.AETitle}]");

                return new AAssociateRJ(AAssociateRJ.eResult.RejectedTransient,
                AAssociateRJ.eSource.UserReleated,
                AAssociateRJ.eReason.Called_AE_Title_Not_Recognized);
            }

            string? callingAE = req.CallingAE?.Trim();

            if (IsAcceptableScu(this._setting, callingAE) == false)
            {
                NetworkLogger.Info(T.E("0x94000090") + req.CallingAE);

                return new AAssociateRJ(AAssociateRJ.eResult.RejectedTransient,
                    AAssociateRJ.eSource.UserReleated,
                    AAssociateRJ.eReason.Calling_AE_Title_Not_Recognized);
            }


            NetworkLogger.Info(T.E("0x94000002") + req.CallingAE);

            return new AAssociateAC(req.CalledAE!, req.CallingAE, req, req.UserInformation);
        }

        private static bool IsAcceptableScu(ServerSetting setting, string? callingAE)
        {
            // With no pattern list, every calling AE is accepted; an empty list accepts none,
            // because Any over no items is false.
            if (setting.AcceptableScuTitles == null)
            {
                return true;
            }
           
            callingAE = callingAE!.Trim();

            // Each pattern is turned into a regular expression by TextHelper.WildcardToRegex, and
            // the calling AE is accepted when any of them matches.
            return setting.AcceptableScuTitles!.Select(TextHelper.WildcardToRegex).Any(item => Regex.IsMatch(callingAE!, item));
        }


        /// <summary>
        /// 監聽連線
        /// </summary>
        private void Listen()
        {
            // Accepts connections until AcceptTcpClient throws. A DcmException, or a
            // SocketException with any code other than 10004, puts the server in the error state.
            // A 10004 ends the loop quietly, and other exception types are not caught here.
            try
            {
                while (true)
                {
                    DcmConnectedClient client = DcmConnectedClient.GetInstance(this, this._TcpListener!.AcceptTcpClient(), this.RemoveClosedClient);

                    lock (this._Clients)
                    {
                        // A client that already closed was removed before it could be added.
                        if (client.Status.Status != DcmStatus.STA_IDLE.Status)
                        {
                            this._Clients[client.TaskID] = client;
                        }
                    }
                }
            }
            catch (DcmException sEx)
            {
                this.ChangeStatus(ServerState.ErrorHappend);

                NetworkLogger.Error(T.E("0x94000BEE"), sEx);

            }
            catch (SocketException sockEx)
            {
                if (sockEx.ErrorCode != 10004)
                {
                    this.ChangeStatus(ServerState.ErrorHappend);

                    NetworkLogger.Error(T.E("0x9400BEE1"), sockEx);

                }

            }
        }

        /// <summary>
        /// 刪除監聽中的客戶端
        /// </summary>
        /// <param name="client"></param>
        private void RemoveClosedClient(DcmConnectedClient client)
        {
            // Called from the client's own task when it goes idle, so the client's Terminate skips
            // its wait because it runs on that task.
            lock (this._Clients)
            {
                this._Clients.Remove(client.TaskID);
            }

            client.Terminate();
        }

        /// <summary>
        /// 監聽封包的接收，並且傳遞給訂閱者
        /// </summary>
        /// <param name="client"></param>
        /// <param name="pdu"></param>
        public static async void NotifyReceivePacket(DcmConnectedClient client, IPDU pdu)
        {
            // The delegate is copied once, so handlers added or removed meanwhile do not affect
            // this delivery.
            Func<int, IPDU, Task>? func = OnReceivePacket;

            if (func != null)
            {
                var items = func.GetInvocationList();

                // Handlers run one after another, each awaited before the next, and one handler's
                // exception is logged without stopping the rest. Because the method is async void,
                // the caller waits only until the first handler yields.
                foreach (Func<int, IPDU, Task> item in items)
                {
                    try
                    {
                        await item.Invoke(client.TaskID, pdu);
                    }
                    catch (Exception ex)
                    {
                        NetworkLogger.Error(ex);
                    }
                }
            }
        }
    }
}
