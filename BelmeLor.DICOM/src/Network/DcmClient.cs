/*
 * Opens a TCP connection to a DICOM peer, negotiates an association with the stored
 * A-ASSOCIATE-RQ, and then exchanges DIMSE messages as P-DATA-TF PDUs. Connect sends the request
 * and reads one reply PDU on the caller's thread. If the association is accepted, it starts a
 * background task that repeats ReceivePDU then AnalysisPDU until the socket disconnects.
 * AnalysisPDU rebuilds fragmented commands and data in two assembler tables and raises
 * DimeseRcvHandle for each complete buffer. Close sends A-RELEASE-RQ unless Cancel ran, then waits
 * for that task, which ends once A-RELEASE-RP closes the socket; _status is written from both
 * threads.
 */
using System;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.IO;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Network.PDU;
using BelmeLor.DICOM.IO;
using System.Collections.Generic;

namespace BelmeLor.DICOM.Network
{
	public class DcmClient : IDisposable
    {
        DcmStatus _status;
		DcmAssociateResult _result;

		public DcmStatus Status
		{
			get { return _status; }
		}

		void SetStatus(DcmStatus stat)
		{
			_status = stat;
		}

		public DcmAssociateResult Result
		{
			get { return _result; }
		}

		void SetResult(DcmAssociateResult ret)
		{
			_result = ret;
		}

		#region Events
		public delegate void AbortHandler(AAbort.eSource source, AAbort.eReason reason);
		/// <summary>
		/// Raised when an A-ABORT arrives, during Connect or on the receive task; Close clears it
		/// only on the not-connected path.
		/// </summary>
		public event AbortHandler AbortHandle = null;

		public delegate void DimeseRcvHandler(PdvFragment.HeaderControlTyte type, byte precID, byte[] buffer);
		/// <summary>
		/// Invoked on the receive task's thread, once per fully assembled command or data buffer,
		/// with its presentation context ID.
		/// </summary>
		public event DimeseRcvHandler DimeseRcvHandle = null;
		#endregion
		#region version
		public static ushort Version = 0x0001;

		public static ushort AELength = 16;

		public static ushort ReservedBeforeContextLen = 26 + 6; 
		#endregion

		/// <summary>
		/// Assemblers persist between PDUs, so a message split over several P-DATA-TF PDUs keeps
		/// accumulating here until it completes.
		/// </summary>
		Dictionary<byte, Assembler> _commandAssemblerTable = new Dictionary<byte, Assembler>();

		Dictionary<byte, Assembler> _dataAssemblerTable = new Dictionary<byte, Assembler>();

		IDcmSocket _dcmServerSocket;

		Task _receiveTask = null;

		PDU.AAssociateRQ _rqPdu;

		/// <summary>
		/// Set by Cancel and reset by Connect; when true, Close skips sending A-RELEASE-RQ.
		/// </summary>
		bool _cancel = false;
		/// <summary>
		/// Only creates the socket object; no connection is made until Connect.
		/// </summary>
		public DcmClient(string server, int port, PDU.AAssociateRQ request)
        {
			SetStatus(DcmStatus.STA_IDLE);
			_dcmServerSocket = new DcmSocket(server, port);
			_rqPdu = request;
        }

		/// <summary>
		/// Never throws: every failure closes the client and becomes a DcmAssociateResult wrapping
		/// the exception, which is also stored in Result.
		/// </summary>
		public DcmAssociateResult Connect()
		{
			try
			{
				_cancel = false;
				NetworkLogger.Info($"Connect {_dcmServerSocket.Host}:{_dcmServerSocket.Port}");

				SetStatus(DcmStatus.STA_AWAITING_SND_ASS_RQ);
				_rqPdu.WriteLog(PduType.Client, LogType.Snd);
				_dcmServerSocket.Connect();
				SendPDU(_rqPdu);

				SetStatus(DcmStatus.STA_AWAITING_RCV_ASS_RP);
				// No receive task exists yet, so the association reply is read synchronously here.
				IPDU pdu = ReceivePDU();
				
				if (pdu == null)
				{
					throw new DcmException(ErrorCode.AssociationError, "receive pdu is null");
				}

				if (pdu.ID == AAssociateAC.TypeID)
				{
					// The accept is stored together with the request, and ReceivePDU parsed it
					// against the request's presentation contexts.
					SetResult(new DcmAssociateResult(_rqPdu, pdu as AAssociateAC));
					SetStatus(DcmStatus.STA_ASS_ESTABLISHED);
				}
				else if (pdu.ID == AAssociateRJ.TypeID)
				{
					SetResult(new DcmAssociateResult(pdu as AAssociateRJ));
					SetStatus(DcmStatus.STA_IDLE);
				}
				else if (pdu.ID == AAbort.TypeID)
				{
					var abortpdu = pdu as AAbort;
					AbortHandle?.Invoke(abortpdu.Source, abortpdu.Reason);
					SetStatus(DcmStatus.STA_IDLE);
				}

				pdu.WriteLog(PduType.Client, LogType.Rcv);

				// An abort or any other PDU type fails this Connect, so no earlier Result is reused.
				if (pdu.ID != AAssociateAC.TypeID && pdu.ID != AAssociateRJ.TypeID)
				{
					throw new DcmException(ErrorCode.AssociationError, "association not accepted: pdu type " + pdu.ID);
				}

				if (Result.Status == DcmAssociateResult.eStatus.Established)
				{
					// The loop stops when AnalysisPDU closes the socket on A-RELEASE-RP or when
					// ReceivePDU returns null; a rethrown error stays in the task and surfaces
					// through Close's Wait.
					_receiveTask = Task.Factory.StartNew(() =>
					{
						try
						{
							while (_dcmServerSocket.Connected)
							{
								IPDU pdu = ReceivePDU();
								if (pdu == null) break;
								AnalysisPDU(pdu);
							}

							SetStatus(DcmStatus.STA_IDLE);
						}
						catch (DcmException ex)
						{
							NetworkLogger.Error(ex);
							throw;
						}
					});
				}

				return Result;
			}
			catch (DcmException ex)
			{
                // Close runs before SetResult, so Result ends up describing this failure.
                Close();
                SetResult(new DcmAssociateResult(ex));
				NetworkLogger.Error(ex);
				return Result;
			}
			catch (Exception ex)
			{
                Close();
                SetResult(new DcmAssociateResult(ex));
				NetworkLogger.Error(ex);
				return Result;
			}
		}

		public void Close()
		{
			// The lock serialises concurrent Close calls; Dispose and Connect's error handlers
			// also come through here.
			lock (this)
			{
				try
				{					
					SetStatus(DcmStatus.STA_ASS_TERMINATING);
					// Nothing to release, so only state and both handlers are reset.
					if (_dcmServerSocket == null || !_dcmServerSocket.Connected)
					{
						SetStatus(DcmStatus.STA_IDLE);
						DimeseRcvHandle = null;
						AbortHandle = null;
						return;
					}

					if (Status == DcmStatus.STA_ASS_TERMINATING)
					{
						if (!_cancel)
						{
							PDU.IPDU releaseRq = new PDU.AReleaseRQ();
							releaseRq.WriteLog(PduType.Client, LogType.Snd);
							SendPDU(releaseRq);
							SetStatus(DcmStatus.STA_AWAITING_RCV_REL_RP);
						}

						if (_receiveTask != null)
						{
							// Blocks until the receive task sees A-RELEASE-RP and the socket
							// closes; after Cancel the socket is already closed, so the loop exits
							// at once.
							_receiveTask.Wait();
						}
					}

					DimeseRcvHandle = null;
					SetStatus(DcmStatus.STA_IDLE);
				}
				catch (DcmException ex)
				{
					NetworkLogger.Error(ex);
					throw;
				}
				catch (Exception ex)
				{
					NetworkLogger.Error(ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Marks the client as cancelled first so a later Close sends no release, then sends a
		/// high-priority C-CANCEL-RQ and closes the socket directly. The result is Send's result,
		/// which is false unless an association is established.
		/// </summary>
		public bool Cancel(ushort msgID, uint pduLen, byte precID)
		{
			NetworkLogger.Info("Cancel");
			_cancel = true;
			var cmd = Network.DcmCommand.CreateReqCommnad(Data.DcmTransferSyntax.Default
						, msgID, DcmCommand.eCommandField.CCancelRq
						, Data.DcmUID.VerificationSOPClass, DcmCommand.ePriority.High, false);
			cmd.WriteLog("[CST-RSP] verify");

			var ret = Send(new DcmDimse(Data.DcmTransferSyntax.Default
						, pduLen, precID, cmd.Bytes, null));

            if (_dcmServerSocket != null && _dcmServerSocket.Connected)
			{
				_dcmServerSocket.Close();
				SetStatus(DcmStatus.STA_IDLE);
			}

			return ret;
		}

		public void Dispose()
		{
			Close();
		}

		/// <summary>
		/// Returns false without writing anything unless the association is established. Each
		/// fragment the DIMSE yields goes out in its own P-DATA-TF with a single PDV item.
		/// </summary>
		public bool Send(DcmDimse dimse)
		{
			if (Status != DcmStatus.STA_ASS_ESTABLISHED)
			{
				return false;
			}

			foreach (var fragment in dimse)
			{
				PDU.PDataTF dataTF = new PDataTF(new PdvItem(dimse.TransferSyntax, dimse.PrecID, fragment));
				SendPDU(dataTF);
			}
			
			return true;
		}

		#region Private Methods

		/// <summary>
		/// Runs on the receive task for every PDU after association.
		/// </summary>
		void AnalysisPDU(IPDU pdu)
		{
			if (pdu == null)
			{
				return;
			}

			pdu.WriteLog(PduType.Client, LogType.Rcv);

			if (pdu.ID == PDU.AReleaseRP.TypeID)
			{
				SetStatus(DcmStatus.STA_ASS_TERMINATING);
				// Closing the socket makes the receive loop's Connected check fail, so the task
				// ends and Close's Wait returns.
				_dcmServerSocket.Close();
			}
			else if (pdu.ID == PDU.AAbort.TypeID)
			{
				var abortpdu = pdu as AAbort;
				if (AbortHandle != null) AbortHandle.Invoke(abortpdu.Source, abortpdu.Reason);
			}
			else if (pdu.ID == PDU.PDataTF.TypeID)
			{
				var data = pdu as PDataTF;

				foreach (var context in data.PdvItems)
				{
					foreach (var item in context.Value)
					{
						var fragment = item.Fragment;
						Assembler assembler = null;
						if (fragment.IsCommnad)
						{
							assembler = Assembler.GetOrAdd(_commandAssemblerTable, item);
						}
						else
						{
							assembler = Assembler.GetOrAdd(_dataAssemblerTable, item);
						}

						PdvFragment.HeaderControlTyte controlType = fragment.IsCommnad ? PdvFragment.HeaderControlTyte.Cmd : PdvFragment.HeaderControlTyte.Data;

						// Assemble returns true only once the fragment completes its message, so
						// partial messages raise no event.
						if (assembler.Assemble())
						{
                            DimeseRcvHandle?.Invoke(controlType, item.PreConID, assembler.GetBuffer());
						}
					}
				}
			}
		}

		void SendPDU(IPDU pdu)
		{
			byte[] bytes = pdu.Bytes;
			// A PDU whose Bytes is null writes nothing.
			if (bytes != null)
			{
				NetworkStream stream = _dcmServerSocket.GetStream();
				stream.Write(bytes, 0, bytes.Length);
				stream.Flush();
				stream.Close();
			}
		}

		/// <summary>
		/// Reads one PDU: a type byte, one skipped byte, a length in PduItem.PDU_ENDIAN, then that
		/// many body bytes. Returns null if there is no stream, the peer closes mid-PDU, or the
		/// type is valid but not handled below. Errors other than DcmException are wrapped as
		/// GeneralException.
		/// </summary>
		IPDU ReceivePDU()
		{
			NetworkStream stream = null;
			try
			{
				IPDU retPDU = null;
				stream = _dcmServerSocket.GetStream();

				if(stream == null)
				{
					return null;
				}

				byte pduID = (byte)stream.ReadByte();

				if (!PduItem.IsPduItem(pduID))
				{
					throw new DcmAssociationException(ErrorCode.UnrecognizedPduType
						, AAbort.eSource.ServiceProvider, AAbort.eReason.ReasonUnrecognizedPDU);
				}

				Common.SkipBytes(stream, 1);

				int pduLen = DcmStream.GetInteger(stream, PduItem.PDU_ENDIAN, PduItem.BUFFER_LENGTH_SIZE);
				if (pduLen < 0)
				{
					throw new DcmException(ErrorCode.InvalidData, "invalid pdu length");
				}

				using (MemoryStream memory = new MemoryStream())
				{
					// read the PDU in chunks so memory grows only with the bytes actually received
					byte[] chunk = new byte[Math.Min(pduLen, 64 * 1024)];
					int offset = 0;
					do
					{
						var len = stream.Read(chunk, 0, Math.Min(chunk.Length, pduLen - offset));
						// Zero bytes means the peer closed before the full PDU arrived; null stops
						// both Connect and the receive loop.
						if(len == 0)
						{
							return null;
						}

						memory.Write(chunk, 0, len);
						offset += len;
					}
					while (offset != pduLen);

					memory.Position = 0;

					if (pduID == PDU.AAssociateAC.TypeID)
					{
						retPDU = new PDU.AAssociateAC(memory, _rqPdu.PresentationContexts);
					}
					else if (pduID == PDU.AAssociateRJ.TypeID)
					{
						retPDU = new PDU.AAssociateRJ(memory);
					}
					else if (pduID == PDU.AReleaseRP.TypeID)
					{
						retPDU = new PDU.AReleaseRP(memory);
					}
					else if (pduID == PDU.AAbort.TypeID)
					{
						retPDU = new PDU.AAbort(memory);
					}
					else if (pduID == PDU.PDataTF.TypeID)
					{
						// The current Result is passed in so P-DATA parsing can use the negotiated
						// association.
						retPDU = new PDU.PDataTF(memory, Result);
					}
				}

				return retPDU;
			}
			catch (DcmException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new DcmException(ErrorCode.GeneralException, ex);
			}
			finally
			{
				if (stream != null) stream.Close();
			}
		}

		#endregion
	}
}
