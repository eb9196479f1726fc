/*
 * Models one proposed presentation context (item 0x20): an ID, one abstract syntax and a list of
 * transfer syntaxes. The stream constructor parses a received item and throws
 * DcmAssociationException for an unknown abstract or transfer syntax or an unexpected sub-item;
 * AAssociateRQ catches these and drops the context. The other constructors build outgoing
 * proposals, which Bytes serialises. On those the ID stays 0 until AAssociateRQ.Add assigns one.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Network.PDU
{
	public class DcmPresentationContext : IPresentationContext
	{
		byte id;
		DcmUID abstractSyntax;
		List<DcmTransferSyntax> transferSyntaxs = new List<DcmTransferSyntax>();

		internal static readonly byte ABSTRACT_SYNTAX_ITEM_ID = 0x30;
		internal static readonly byte TRANSFER_SYNTAX_ITEM_ID = 0x40;

		/// <summary>
		/// Reads the ID and skips three reserved bytes, then reads sub-items until the end of the
		/// stream, which must end where this item does.
		/// </summary>
		public DcmPresentationContext(System.IO.Stream input)
		{
			this.ID = (byte)input.ReadByte();
			Common.SkipBytes(input, 3);

			while (input.Position != input.Length)
			{
				PduFragmentItem item = new PduFragmentItem(PduItem.PDU_ENDIAN, input);
				if (item.Id == ABSTRACT_SYNTAX_ITEM_ID)
				{
					// Both a null lookup result and any exception from the lookup end in the same
					// UnsupportedAbstractSyntax error, thrown by the catch.
					try
					{
						this.AbstractSyntax = DcmUID.GetInstance(item.StringValue);
						if (this.AbstractSyntax == null)
							throw new DcmAssociationException(ErrorCode.UnsupportedAbstractSyntax,
								AAbort.eSource.ServiceProvider, AAbort.eReason.InvalidPDUParameter,
								string.Format(T._("unsupport UID ({0})"), item.StringValue));
					}
					catch (Exception)
					{
						throw new DcmAssociationException(ErrorCode.UnsupportedAbstractSyntax,
							AAbort.eSource.ServiceProvider, AAbort.eReason.InvalidPDUParameter,
							string.Format(T._("unsupport UID ({0})"), item.StringValue));
					}
				}
				else if (item.Id == TRANSFER_SYNTAX_ITEM_ID)
				{
					// Transfer syntaxes accumulate in arrival order; an unknown one fails the
					// whole context instead of being skipped.
					DcmTransferSyntax s = DcmTransferSyntax.GetInstance(item.StringValue);
					if (s == null)
						throw new DcmAssociationException(ErrorCode.UnsupportedTransferSyntax,
								AAbort.eSource.ServiceProvider, AAbort.eReason.InvalidPDUParameter,
								string.Format(T._("unsupport Transfer Syntax ({0})"), item.StringValue));
					this.transferSyntaxs.Add(s);
				}
				else
				{
					throw new DcmAssociationException(ErrorCode.InvalidPresentationContextId,
							AAbort.eSource.ServiceProvider, AAbort.eReason.InvalidPDUParameter,
								string.Format(T._("unsupport Pdu Item Type ({0})"), item.Id));
				}
			}
		}

		public DcmPresentationContext(DcmUID abstractSyntax)
		{
			this.AbstractSyntax = abstractSyntax;
		}

		public DcmPresentationContext(string strAbstractSyntax)
		{
			this.AbstractSyntax = DcmUID.GetInstance(strAbstractSyntax);
			if (this.AbstractSyntax == null)
			{
				// A UID the lookup does not know is wrapped in a new abstract-syntax UID with an
				// empty description, so unlisted SOP classes can still be proposed.
				this.AbstractSyntax = new DcmUID(strAbstractSyntax, string.Empty,
					DcmUID.UIDType.AbstractSyntax, true);
			}
		}

		public DcmPresentationContext(DcmUID abstractSyntax, IEnumerable<DcmTransferSyntax> transferSyntax)
		{
			this.AbstractSyntax = abstractSyntax;
			foreach (DcmTransferSyntax syntax in transferSyntax)
			{
				this.TransferSyntaxs.Add(syntax);
			}
		}

		/// <summary>
		/// Applies the same abstract-syntax fallback as the string constructor above.
		/// </summary>
		public DcmPresentationContext(string strAbstractSyntax, IEnumerable<string> strTransferSyntaxs)
		{
			DcmUID uid = DcmUID.GetInstance(strAbstractSyntax);
			if (uid == null)
			{
				uid = new DcmUID(strAbstractSyntax, string.Empty,
						DcmUID.UIDType.AbstractSyntax, true);
			}
			this.AbstractSyntax = uid;

			foreach (string strSyntax in strTransferSyntaxs)
			{
				DcmTransferSyntax syntax = DcmTransferSyntax.GetInstance(strSyntax);
				// A transfer syntax the lookup does not know cannot be proposed, so it is skipped.
				if (syntax != null)
					this.transferSyntaxs.Add(syntax);
			}

		}

		public byte ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		public DcmUID AbstractSyntax
		{
			get { return this.abstractSyntax; }
			set { this.abstractSyntax = value; }
		}

		/// <summary>
		/// Exposes the live list, so callers can add transfer syntaxes to it directly, as the
		/// AAssociateRQ constructor does.
		/// </summary>
		public List<DcmTransferSyntax> TransferSyntaxs
		{
			get { return this.transferSyntaxs; }
		}

		public byte[] Bytes
		{
			get
			{
				DcmStream ps = new DcmStream(PduItem.PDU_ENDIAN);
				ps.Add(DcmPresentationContexts.PRESENTATION_RQ_ID);
				ps.Add((byte)0);

				byte[] buffer = null;
				DcmStream stream = Common.GetStream();
				// The abstract syntax must be set; it is written before the transfer syntaxes,
				// which follow in list order.
				stream.Add(PduFragmentItem.GetItemBytes(PduItem.PDU_ENDIAN,
					DcmPresentationContext.ABSTRACT_SYNTAX_ITEM_ID, this.AbstractSyntax.Bytes));
				foreach (DcmTransferSyntax syntax in this.TransferSyntaxs)
				{
					stream.Add(PduFragmentItem.GetItemBytes(PduItem.PDU_ENDIAN,
						DcmPresentationContext.TRANSFER_SYNTAX_ITEM_ID, syntax.UidValue));
				}
				buffer = stream.Bytes;

				// The length covers the ID byte, three reserved bytes and the sub-items; for
				// example, sub-items of 21 and 23 bytes give 1 + 44 + 3 = 48.
				ps.Add((ushort)(1 + buffer.Length + 3));
				ps.Add(this.ID);
				Common.SetReservedByte(ps, 3);
				ps.Add(buffer);
				return ps.Bytes;
			}
		}

		public string Dump()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine(string.Format(T._("Presentation Context Item ID") + ": {0}", this.ID));
			sb.AppendLine(T._("Abstract Syntax Name Sub-Item") + ":");
			sb.AppendLine(string.Format(T._("SOP Class") + ": {0} UID: ({1})", this.AbstractSyntax.Description, this.AbstractSyntax.UID));
			sb.AppendLine(string.Format(T._("Transfer Syntaxs") + ": {0}", this.TransferSyntaxs.Count));
			foreach (DcmTransferSyntax syntax in this.TransferSyntaxs)
			{
				sb.AppendLine(string.Format(T._("Transfer Syntax") + ": {0} UID: ({1})", syntax.Description, syntax.Uid));
			}
			return sb.ToString();
		}
	}
}
