/*
 * Models one presentation context result item (0x21) of an A-ASSOCIATE-AC: the context ID, a
 * result reason and, when present, the chosen transfer syntax. It is built directly when answering
 * a request, or parsed from a received item. When parsing, it uses the contexts proposed earlier
 * to recover the abstract syntax, which the wire item does not carry. Bytes writes the same layout
 * the stream constructor reads.
 */
using System;
using System.Text;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Network.PDU
{
	public class DcmAcceptedPresentationContext : IPresentationContext
	{
		/// <summary>
		/// Values 0 to 4, in declaration order, are written as the result byte; only 0 counts as
		/// acceptance.
		/// </summary>
		public enum eReason
		{
			Acceptance=0x00,         //0x00
			UserRejection,
			NonReason,
			AbstractSyntaxNotSupported,
			TransferSyntaxNotSupported
		}

		private byte id;
		private DcmAcceptedPresentationContext.eReason reason;
		private DcmTransferSyntax transferSyntax;
		private DcmUID abstractSyntax;

		public DcmAcceptedPresentationContext(byte id, DcmAcceptedPresentationContext.eReason reason,
											DcmUID abstractSyntax, DcmTransferSyntax syntax)
		{
			this.SetId(id);
			this.AbstractSyntax = abstractSyntax;
			this.SetReason(reason);
			this.SetTransferSyntax(syntax);
		}

		public DcmAcceptedPresentationContext(System.IO.Stream input, DcmPresentationContexts contexts)
		{
			try
			{
				this.SetId((byte)input.ReadByte());
				Common.SkipBytes(input, 1);
				this.SetReason((eReason)input.ReadByte());
				Common.SkipBytes(input, 1);

				// The item has no abstract syntax field, so it is copied from the proposed context
				// with the same ID; an ID that was never proposed makes the lookup return null,
				// and the resulting exception is wrapped below.
				this.AbstractSyntax = (contexts[this.ID] as DcmPresentationContext).AbstractSyntax;

				// The transfer-syntax sub-item is optional; without one, TransferSyntax stays
				// null.
				if (input.Position != input.Length)
				{
					PduFragmentItem item = new PduFragmentItem(PduItem.PDU_ENDIAN, input);
					this.SetTransferSyntax(DcmTransferSyntax.GetInstance(item.StringValue));
				}
			}
			catch (Exception ex)
			{
				throw new DcmAssociationException(
				ErrorCode.ApplicationContextNameNotSupported,
				AAbort.eSource.ServiceUser,
				AAbort.eReason.NoReason,
				string.Format(T._("assign Presentation Context Accepted Item Fail") + ": {0}", ex.Message));
			}
		}

		public byte[] Bytes
		{
			get
			{
				// Outer header: item type 0x21, a reserved byte, then a 16-bit length of the body
				// built below.
				DcmStream ps = new DcmStream(PduItem.PDU_ENDIAN);
				ps.Add(DcmPresentationContexts.PRESENTATION_RS_ID);
				ps.Add((byte)0);

				DcmStream stream = new DcmStream(PduItem.PDU_ENDIAN);
				stream.Add(this.ID);
				stream.Add((byte)0x00);
				stream.Add((byte)this.Reason);
				stream.Add((byte)0x00);
				// With no transfer syntax the body is four bytes and the whole item eight; a
				// 20-character UID adds a 24-byte sub-item, making a 32-byte item.
				if (this.TransferSyntax != null)
				{
					PduFragmentItem item = new PduFragmentItem(PduItem.PDU_ENDIAN,
						DcmPresentationContext.TRANSFER_SYNTAX_ITEM_ID, this.TransferSyntax.Uid);
					stream.Add(item.Bytes);
				}

				byte[] buffer = stream.Bytes;
				ps.Add((ushort)buffer.Length);
				ps.Add(buffer);
				return ps.Bytes;
			}
		}

		public byte ID
		{
			get { return id; }
		}
		private void SetId(byte value)
		{
			this.id = value;
		}
		public DcmAcceptedPresentationContext.eReason Reason
		{
			get { return this.reason; }
		}
		private void SetReason(DcmAcceptedPresentationContext.eReason value)
		{
			this.reason = value;
		}
		public DcmTransferSyntax TransferSyntax
		{
			get { return this.transferSyntax; }
		}
		private void SetTransferSyntax(DcmTransferSyntax value)
		{
			this.transferSyntax = value;
		}
		public DcmUID AbstractSyntax
		{
			get { return this.abstractSyntax; }
			set { this.abstractSyntax = value; }
		}
		public bool Acceptance
		{
			get { return (this.Reason == eReason.Acceptance); }
		}

		public string Dump()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine(string.Format(T._("Presentation Context Accepted Item ID") + ": {0} " + T._("Result") + ": {1}", ID, this.Reason.ToString()));
			if (this.AbstractSyntax != null)
			{
				sb.AppendLine(T._("Abstract Syntax Name Sub-Item") + ":");
				sb.AppendLine(string.Format(T._("SOP Class") + ": {0} UID: ({1})", AbstractSyntax.Description, AbstractSyntax.UID));
			}
			// Only accepted results print the transfer syntax; other results print a placeholder
			// line.
			if (this.Reason == eReason.Acceptance)
			{
				sb.AppendLine(T._("Transfer Syntax Sub-Item") + ":");
				sb.AppendLine(string.Format(T._("Transfer Syntax") + ": {0} UID: ({1})", TransferSyntax.Description, TransferSyntax.Uid));
			}
			else
			{
				sb.AppendLine(T._("Transfer Syntax Sub-Item (Reject Reason)"));
			}

			return sb.ToString();
		}
	}
}
