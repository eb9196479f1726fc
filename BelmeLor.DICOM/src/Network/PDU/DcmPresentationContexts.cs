/*
 * Holds presentation contexts, proposed or accepted, keyed by their byte ID in a SortedDictionary,
 * so Bytes and Dump always emit them in ascending ID order whatever the insertion order.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;

using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Network.PDU
{
	public class DcmPresentationContexts : IEnumerable
	{
		public static readonly byte PRESENTATION_RQ_ID = 0x20;
		public static readonly byte PRESENTATION_RS_ID = 0x21;

		SortedDictionary<byte, IPresentationContext> contexts;

		public DcmPresentationContexts()
		{
			this.contexts = new SortedDictionary<byte, IPresentationContext>();
		}

		public byte[] Bytes
		{
			get
			{
				DcmStream stream = Common.GetStream();
				foreach (KeyValuePair<byte, IPresentationContext> pair in this.contexts)
				{
					stream.Add(pair.Value.Bytes);
				}
				return stream.Bytes;
			}
		}

		public int Count
		{
			get{return this.contexts.Count;}
		}

		public IPresentationContext this[byte id]
		{
			get 
			{
				if (!this.contexts.ContainsKey(id))
					return null;
				return this.contexts[id];
			}
			// The setter keeps the first context stored under an ID and silently ignores later
			// ones, whereas Add replaces the existing entry.
			set 
			{
				if (!this.contexts.ContainsKey(id))
				{
					this.contexts[id] = value;
				}
			}
		}

		public void Add(IPresentationContext context)
		{
			if (this.contexts.ContainsKey(context.ID))
				this.contexts.Remove(context.ID);
			this.contexts[context.ID] = context;
		}

		public string Dump()
		{
			StringBuilder sb = new StringBuilder();

			foreach (KeyValuePair<byte, IPresentationContext> pair in contexts)
			{
				sb.AppendLine(pair.Value.Dump());
			}

			// Removes the last character, trimming the line break that the final AppendLine added.
			if (sb.Length > 0)
				sb.Length -= 1;
			return sb.ToString();
		}

		#region IEnumerable Members
		/// <summary>
		/// Yields KeyValuePair&lt;byte, IPresentationContext&gt; entries, not the contexts
		/// themselves, so callers must cast accordingly.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<byte, IPresentationContext> pair in contexts)
			{
				yield return pair;
			}
		}
		#endregion
	}
}
