/*
 * Represents the P-DATA-TF PDU (type 0x04) and groups its PDV items by presentation context ID.
 * Incoming PDUs are parsed PDV by PDV until the stream ends. Outgoing ones concatenate every PDV's
 * bytes, group by group, into one PduItem.
 */
using System.Collections.Generic;

using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Network.PDU
{
	public class PDataTF : IPDU
	{
		/// <summary>
		/// Within each list, PDVs keep the order they were added; the order between context IDs
		/// follows Dictionary enumeration, which is unspecified.
		/// </summary>
		Dictionary<byte, List<PdvItem>> pdvItems = new Dictionary<byte, List<PdvItem>>();

		public PDataTF(IEnumerable<PdvItem> pdvs)
		{
			foreach (PdvItem item in pdvs)
			{
				this.AddPdv(item);
			}
		}

		/// <summary>
		/// Puts the item straight into a new list under its context ID; the map is still empty
		/// here, so the Add cannot collide.
		/// </summary>
		public PDataTF(PdvItem item)
		{
			List<PdvItem> items = new List<PdvItem>();
			items.Add(item);
			this.pdvItems.Add(item.PreConID, items);
		}

		public PDataTF(System.IO.Stream input, DcmAssociateResult association)
		{
			while (input.Position != input.Length)
			{
				this.AddPdv(new PdvItem(input, association));
			}
		}



		public byte ID
		{
			get { return PDataTF.TypeID; }
		}

		public static byte TypeID
		{
			get { return 0x04; }
		}

		public byte[] Bytes
		{
			get
			{
				if (this.pdvItems == null)
					return null;

				//获取 PDU 中的所有 PDV
				List<byte[]> pdvList = new List<byte[]>();
				foreach (KeyValuePair<byte, List<PdvItem>> pair in this.pdvItems)
				{
					foreach (PdvItem item in pair.Value)
					{
						pdvList.Add(item.Bytes);
					}
				}

				PduItem item1 = new PduItem(PDataTF.TypeID, DcmStream.Merge(pdvList));
				return item1.Bytes;
			}
		}
		public Dictionary<byte, List<PdvItem>> PdvItems
		{
			get { return this.pdvItems; }
		}

		/// <summary>
		/// Creates the list for a context ID on first use, then appends the PDV to it.
		/// </summary>
		private void AddPdv(PdvItem pdv)
		{
			if (!this.pdvItems.ContainsKey(pdv.PreConID))
				this.pdvItems.Add(pdv.PreConID, new List<PdvItem>());
			this.pdvItems[pdv.PreConID].Add(pdv);
		}

		public void WriteLog(PduType type, LogType SndOrRcv)
		{
		}
	}
}
