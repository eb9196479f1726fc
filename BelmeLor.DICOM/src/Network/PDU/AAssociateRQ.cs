/*
 * Builds and parses the DICOM A-ASSOCIATE-RQ PDU (type 0x01). The first constructor makes an
 * outgoing request that already proposes Verification with Implicit VR Little Endian. Callers add
 * more contexts through Add, which assigns odd context IDs. The stream constructor parses a
 * received body: it checks the protocol version and application context, collects presentation
 * contexts and user information, and turns failures into DcmAssociationException. Bytes wraps
 * GetBodyBytes in the PDU header and writes the fields in the same order the parser reads them.
 */
using System;
using System.Text;
using System.IO;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Network.PDU
{
	public class AAssociateRQ : IPDU
	{
		public readonly string CallingAE;
		public readonly string CalledAE;

		private UserInformationItem userInformation;
		private DcmPresentationContexts presentationContexts= new DcmPresentationContexts();
		/// <summary>
		/// Next ID handed out by GetNextContextId; it starts at 1 and steps by 2, so proposed
		/// contexts get odd IDs.
		/// </summary>
		private byte nextContextId = 1;
		public AAssociateRQ(string callingAE, string calledAE)
		{
			this.CallingAE = callingAE;
			this.CalledAE = calledAE;

			presentationContexts = new DcmPresentationContexts();
			UserInformation = new UserInformationItem();

			DcmTransferSyntax ts = DcmTransferSyntax.GetInstance(DcmUID.ImplicitVRLittleEndian.UID);
			
			DcmPresentationContext context = new DcmPresentationContext(DcmUID.VerificationSOPClass);
			context.TransferSyntaxs.Add(ts);
			// Goes through Add rather than a direct insert, so this first context receives ID 1
			// and later ones get 3, 5 and so on.
			this.Add(context);
		}

		/// <summary>
		/// Expects the stream to hold only the PDU body, starting at the protocol version; the loop
		/// below runs to the end of the stream, so the stream must end where the body ends.
		/// </summary>
		public AAssociateRQ(Stream input)
		{
			try
			{				
				ushort version=DcmStream.GetUShort(input, PduItem.PDU_ENDIAN);
				if (DcmClient.Version != version)
				{
					throw new DcmAssociationException(ErrorCode.ProtocolVersionError, 
						AAssociateRJ.eResult.RejectedPermanent, AAssociateRJ.eSource.ServiceProvidePresentation, 
						AAssociateRJ.eReason.Protocol_Version_Not_Supported);
				}
				// Skips the two reserved bytes that GetBodyBytes writes after the version.
				Common.SkipBytes(input, 2);
				// The called AE precedes the calling AE on the wire, matching GetBodyBytes.
				this.CalledAE = DcmStream.GetString(input, DcmClient.AELength);
				this.CallingAE = DcmStream.GetString(input, DcmClient.AELength);
				Common.SkipBytes(input, DcmClient.ReservedBeforeContextLen);
				while (input.Length != input.Position)
				{
					PduFragmentItem item = new PduFragmentItem(PduItem.PDU_ENDIAN, input);
					if (item.Id == PduItem.APPLICATION_ID)
					{
						if (item.StringValue != DcmUID.ApplicationContext.UID)
						{
							throw new DcmAssociationException(ErrorCode.ApplicationContextNameNotSupported, 
								AAssociateRJ.eResult.RejectedPermanent, AAssociateRJ.eSource.ServiceProvidePresentation,
								AAssociateRJ.eReason.Application_Context_Name_Not_Supported);
						}
					}
					else if (item.Id == DcmPresentationContexts.PRESENTATION_RQ_ID)  //0x20
					{
						// A context that fails to parse is logged and dropped instead of rejecting
						// the whole association, so that ID is simply absent afterwards.
						try
						{
							using (MemoryStream ms = new MemoryStream(item.Buffer))
							{
								DcmPresentationContext context = new DcmPresentationContext(ms);
								// The indexer ignores an ID already present, so if a request
								// repeats a context ID the first occurrence is kept.
								this.PresentationContexts[context.ID] = context;
							}
						}
						catch (Exception ex)
						{
							NetworkLogger.Error(string.Format(T._("Received PDU Parse Error") + ": {0}", ex.Message));
						}
					}
					else if (item.Id == UserInformationItem.USERDATA_ID)
					{
						using (MemoryStream buffer = new MemoryStream(item.Buffer))
						{
							this.UserInformation = new UserInformationItem(buffer);
						}
					}
					else
					{
						// Any item type other than application context, presentation context or
						// user information rejects the association permanently.
						throw new DcmAssociationException(ErrorCode.NoReasonGiven, 
							AAssociateRJ.eResult.RejectedPermanent, AAssociateRJ.eSource.ServiceProvidePresentation,
							AAssociateRJ.eReason.No_Reason_Given);
					}
				}
			}
			catch (DcmAssociationException ex)
			{
				// Rejections raised above are logged and rethrown unchanged, keeping their result,
				// source and reason.
				NetworkLogger.Error(string.Format(T._("Received PDU Parse Error") + ": {0}", ex.Message));
				throw;
			}
			catch (DcmException)
			{
				// Other library exceptions pass through without logging or wrapping.
				throw;
			}
			catch (Exception ex)
			{
				// Anything else, such as a failure while reading the stream, becomes an
				// abort-style association exception.
				NetworkLogger.Error(T._("Received PDU Parse Error") + "\r\n", ex);
				throw new DcmAssociationException(ErrorCode.ReasonNotSpecified, 
					AAbort.eSource.ServiceProvider, AAbort.eReason.NoReason);
			}
		}

		public byte ID
		{
			get { return AAssociateRQ.TypeID; }
		}

		public static byte TypeID
		{
			get { return 0x01; }
		}

		/// <summary>
		/// Layout: type byte, one reserved byte, a 32-bit body length, then the body; for example,
		/// a 200-byte body gives a 206-byte PDU.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				DcmStream stream = Common.GetStream();
				stream.Add(TypeID);
				Common.SetReservedByte(stream, 0x01);
				byte[] buffer = GetBodyBytes();
				stream.Add((uint)buffer.Length);
				stream.Add(buffer);
				return stream.Bytes;
			}
		}

		public uint MaximumPdu
		{
			get { return this.UserInformation.MaximumPduLength; }
			set { this.UserInformation.MaximumPduLength = value; }
		}

		public DcmPresentationContexts PresentationContexts
		{
			get { return this.presentationContexts; }
		}
		/// <summary>
		/// Same value as MaximumPdu; both forward to the user information item, which must be set.
		/// On the parsing path it is set only when a user information item arrived.
		/// </summary>
		public uint MaximumPduLength
		{
			get { return UserInformation.MaximumPduLength; }
			set { UserInformation.MaximumPduLength = value; }
		}

		public bool EnableNegotiateAsync
		{
			get { return UserInformation.EnableNegotiateAsync; }
			set { UserInformation.EnableNegotiateAsync = value; }
		}

		public ushort AsyncOpsInvoked
		{
			get { return UserInformation.AsyncOpsInvoked; }
			set { UserInformation.AsyncOpsInvoked = value; }
		}
		public ushort AsyncOpsPerformed
		{
			get { return UserInformation.AsyncOpsPerformed; }
			set { UserInformation.AsyncOpsPerformed = value; }
		}

		public UserInformationItem UserInformation
		{
			get { return userInformation; }
			set { userInformation = value; }
		}

		/// <summary>
		/// Overwrites any ID already on the context; the collection replaces an entry with the same
		/// ID.
		/// </summary>
		public void Add(DcmPresentationContext context)
		{
			context.ID = GetNextContextId();
			this.presentationContexts.Add(context);
		}

		public void WriteLog(PduType type, LogType SndOrRcv)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(string.Format(T._("A-ASSOCIATE-RQ") + " {0} {1}", type.ToString(), SndOrRcv.ToString()));
			sb.AppendLine();
			sb.AppendLine(string.Format(T._("Application Context") + " : {0}", DcmUID.ApplicationContext.UID));
			sb.AppendLine(string.Format(T._("Calling AE") + " : {0}", this.CallingAE));
			sb.AppendLine(string.Format(T._("Called AE") + " : {0}", this.CalledAE));
			sb.AppendLine(string.Format(T._("Presentation Context") + " : {0}", this.presentationContexts.Count));
			sb.Append(this.presentationContexts.Dump());
			sb.Append(UserInformation.Dump(string.Empty));

			NetworkLogger.Info(sb.ToString());
		}


		#region Private Members         
		private byte[] GetBodyBytes()
		{
			DcmStream stream = Common.GetStream();
			stream.Add(DcmClient.Version);
			Common.SetReservedByte(stream, 0x02);
			stream.Add(Common.GetStringBytes(this.CalledAE, DcmClient.AELength, 32));
			stream.Add(Common.GetStringBytes(this.CallingAE, DcmClient.AELength, 32));
			Common.SetReservedByte(stream, DcmClient.ReservedBeforeContextLen);

			// Sub-items follow in this order: application context, presentation contexts in
			// ascending ID order, then user information.
			stream.Add(PduFragmentItem.GetItemBytes(Common.Endian, PduItem.APPLICATION_ID, DcmUID.ApplicationContext.Bytes));
			stream.Add(this.PresentationContexts.Bytes);
			stream.Add(PduFragmentItem.GetItemBytes(Common.Endian, UserInformationItem.USERDATA_ID, UserInformation.Bytes));
			return stream.Bytes;
		}
		private byte GetNextContextId()
		{
			// The lock keeps concurrent Add calls from receiving the same ID.
			lock (this)
			{
				byte id = this.nextContextId;
				// The byte cast wraps, so after 255 the next ID is 1 again, which leaves only 128
				// distinct odd IDs.
				this.nextContextId = (byte)(this.nextContextId + 2);
				return id;
			}
		}
		#endregion
	}
}
